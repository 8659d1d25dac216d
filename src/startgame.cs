using UnityEngine;

public class startgame : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	/// <summary>
	/// Loads the scene named MainLevel, which must be in the build.
	/// </summary>
	public void StartGame() 
	{
		Application.LoadLevel("MainLevel");

	}
}
