using UnityEngine;

//use this component to have an object rotate around another one.
public class RotateAround : MonoBehaviour 
{
	public Transform Target;  // a target around wich our parent object will rotate

	protected Vector3 m_TargetPosition; // the position of our target, saved when we load to (potentially) save space, as the target won't move while we run.

	public float Speed = 1.0f; // Speed at which the rotation is performed


	void Start () 
	{
		// Read once, so later moves of Target don't shift the orbit centre.
		m_TargetPosition = Target.position;
	}	
	
	// Update is called once per frame
	void Update () 
	{		
		// Speed is in degrees per second, so 90 gives a quarter turn each second.
		transform.RotateAround(m_TargetPosition, Vector3.up, Time.deltaTime * Speed);
	}
}
