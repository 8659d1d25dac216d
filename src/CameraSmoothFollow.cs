/*
 * Each frame, puts the camera at the player's x, keeps its own y and sets z to ZOffSet; the player
 * comes from the static character reference that MainCharacterMovement sets in Awake.
 */
using UnityEngine;

public class CameraSmoothFollow : MonoBehaviour {

	public GameObject playerPosition;
    public Transform cameraPos;
	public float ZOffSet;
    public int pixelHeight;
    public int pixelwidth;
	// Use this for initialization
	void Start () {

        playerPosition = MainCharacterMovement.myCharacter.gameObject;
		cameraPos = GetComponent<Transform> ();
        pixelHeight = Camera.main.pixelHeight;
        pixelwidth = Camera.main.pixelWidth;
	}
	
	// Update is called once per frame
	void Update () {

        cameraPos.position = new Vector3(playerPosition.transform.position.x,cameraPos.position.y,ZOffSet);
	
	}
}
