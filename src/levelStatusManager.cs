/*
 * Drives one run's HUD and pacing from per-frame reads of the shared
 * MainCharacterMovement.myCharacter and RingManager.Singleton. Start caches the Text and Animator
 * components, gathers the three life icons and four tiles into arrays, and loads the saved bests
 * from PlayerPrefs. Each Update refreshes the labels and deactivates rings left far behind. It
 * then recomputes distance, hides life icons, and picks a speed cap and tile colour from the
 * distance band. Finally it counts newly passed rings, and at zero lives it triggers the game-over
 * animation, stops the player and saves any new bests.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class levelStatusManager : MonoBehaviour 
{

	private float currentPlayerVelocity;
	public GameObject gameOverCanvasObject;
	private Animator _gameOverAnim;
	public int ringScore = 0;
	/// <summary>
	/// Rings already counted while still flagged passed; a ring leaves this list once its flag
	/// clears, so it can score again later.
	/// </summary>
	private List<HitRing> scoredRings = new List<HitRing>();
	public GameObject ringScoreDisplay;
	public GameObject distanceDisplay;
	public GameObject bestDistDisplay;
	public GameObject bestRingDisplay;
	private Text guiRingScore;
	private Text guiDistance;
	private Text guiBestDist;
	private Text guiBestRing;
	private string distanceLabel = "Distance Travelled: ";
	private float distanceTravelled;
	public GameObject Live1;
	public GameObject Live2;
	public GameObject Live3;
	public GameObject Tile1;
	public GameObject Tile2;
	public GameObject Tile3;
	public GameObject Tile4;
	/// <summary>
	/// Index i of livesArray is hidden when lives fall to 2 - i.
	/// </summary>
	private GameObject[] livesArray;
	private GameObject[] tilesArray;
	public int highDist;
	public int highRing;
	/// <summary>
	/// Signed x offset of the ring being checked from the character; a negative value means the
	/// ring is behind it.
	/// </summary>
	private float eachDist;


	// Use this for initialization
	void Start () 
	{
		guiRingScore = ringScoreDisplay.GetComponent<Text>();
		guiDistance = distanceDisplay.GetComponent<Text>();
		guiBestDist = bestDistDisplay.GetComponent<Text>();
		guiBestRing = bestRingDisplay.GetComponent<Text>();

		_gameOverAnim = gameOverCanvasObject.GetComponent<Animator>();

		livesArray = new GameObject[3];
		livesArray[0] = Live1;
		livesArray[1] = Live2;
		livesArray[2] = Live3;

		tilesArray = new GameObject[4];

		tilesArray[0] = Tile1;
		tilesArray[1] = Tile2;
		tilesArray[2] = Tile3;
		tilesArray[3] = Tile4;

		// GetInt yields 0 for a missing key, so on a first run both bests show as 0.
		highRing = PlayerPrefs.GetInt("highestRing");
		highDist = PlayerPrefs.GetInt("highestDist");
		PlayerPrefs.Save();
		
	}
	
	// Update is called once per frame
	void Update () {

		// These labels are written before distanceTravelled is recomputed below, so the distance
		// shown is the previous frame's value.
		UpdateDistance();
		UpdateHighScoreDisplay();
		DisableRings();

		// Computes the distanceTravelled
		distanceTravelled = Mathf.RoundToInt(MainCharacterMovement.myCharacter.transform.position.x - MainCharacterMovement.myCharacter.startPoint.transform.position.x);

		//updates the lives
		UpdateLives();

		//Speed at which the level moves. 
		if(distanceTravelled >= 0.0f && distanceTravelled < 300.0f)
		{
			MainCharacterMovement.myCharacter.maxVel = 8.0f;
			LerpTileColor(Color.red);
		} 
		else if(distanceTravelled >= 300 && distanceTravelled < 600.0f)
		{
			// For example, a rounded distance of 450 fails the first test and lands here, giving a
			// cap of 10 and blue tiles.
			MainCharacterMovement.myCharacter.maxVel = 10.0f;
			LerpTileColor(Color.blue);
		}
		else if(distanceTravelled >= 600 && distanceTravelled < 1400.0f)
		{
			MainCharacterMovement.myCharacter.maxVel = 12.0f;
						LerpTileColor(Color.green);
		}
		else 
		{
			// A negative distance matches none of the tests above and lands here, along with
			// anything from 1400 up.
			MainCharacterMovement.myCharacter.maxVel = 15.0f;
			LerpTileColor(Color.cyan);
		}

		//Increases the ring score
		for (int i = 0; i < RingManager.Singleton.Rings.Count; ++i)
		{
			// Each ring counts once while passed, however many frames that lasts.
			if(RingManager.Singleton.Rings[i].passed == true)
			{
				if(!scoredRings.Contains(RingManager.Singleton.Rings[i])){
					scoredRings.Add(RingManager.Singleton.Rings[i]);
					ringScore += 1;
				}
				// The label is rewritten on every frame that any ring is flagged passed, not only
				// when the score changes.
				UpdateScore();
			} else {
				// Clearing the entry lets the ring count again if it is passed anew; Remove does
				// nothing when the ring was never listed.
				scoredRings.Remove(RingManager.Singleton.Rings[i]);
			}
		}

		// This block repeats every frame while lives stay at zero, so the animator flag,
		// StopPlayer and UpdateHighScore are called again each frame.
		if(MainCharacterMovement.myCharacter.maxLives == 0) {
			//Stops the player
			 _gameOverAnim.SetBool("GameOver", true);
			MainCharacterMovement.myCharacter.StopPlayer();
			UpdateHighScore(ringScore, Mathf.RoundToInt(distanceTravelled));
			
		}
	}

	private void UpdateLives() 
	{
		if(MainCharacterMovement.myCharacter.maxLives == 2){
			livesArray[0].SetActive(false);
		} else if(MainCharacterMovement.myCharacter.maxLives == 1){
			livesArray[1].SetActive(false);
		} else if(MainCharacterMovement.myCharacter.maxLives == 0){
			livesArray[2].SetActive(false);
		}

	}

	//Restart method
	public void Restart() {
		Application.LoadLevel("MainLevel");
	}

	//Sets the tile colour
	public void LerpTileColor(Color color){
			for(int i = 0; i < tilesArray.Length; i++)
			{
					// Sets the colour at once rather than blending between colours; because this
					// runs every frame, the tiles switch on the first frame past a band edge.
					tilesArray[i].GetComponent<Renderer>().material.SetColor("_Color", color);
					
			}
	}

	private void UpdateScore()
	{
		guiRingScore.text = ringScore.ToString();
	}

	
	private void UpdateDistance()
	{
		guiDistance.text = distanceLabel + "\n" 
			+ distanceTravelled.ToString() + "m";	
	}

	private void UpdateHighScoreDisplay()
	{
		guiBestDist.text = "Furthest distance\n"
			+ highDist + "m";
		guiBestRing.text = "Best ring score\n"
			+ highRing;
	}


	private void UpdateHighScore(int ring, int dist)
	{
		// A stored 0 counts as no record, so any score replaces it; otherwise only a higher score
		// is saved, and highRing is reread so the HUD matches storage.
		if(PlayerPrefs.GetInt("highestRing") == 0){
				PlayerPrefs.SetInt("highestRing", ring);
				highRing = PlayerPrefs.GetInt("highestRing");
		} else if(ring > highRing){
				PlayerPrefs.SetInt("highestRing", ring);
				highRing = PlayerPrefs.GetInt("highestRing");
		} 

				if(PlayerPrefs.GetInt("highestDist") == 0){
				PlayerPrefs.SetInt("highestDist", dist);
				highDist = PlayerPrefs.GetInt("highestDist");
			} else if(dist > highDist) {
				PlayerPrefs.SetInt("highestDist", dist);
				highDist = PlayerPrefs.GetInt("highestDist");
			}
			PlayerPrefs.Save();
		
	}

	//Disables the rings that has passed the main character
	private void DisableRings() 
	{
		for (int i = 0; i < RingManager.Singleton.Rings.Count; ++i)
		{
			if(RingManager.Singleton.Rings[i].gameObject.activeInHierarchy == true){
				
				eachDist = RingManager.Singleton.Rings[i].gameObject.transform.position.x 
					- MainCharacterMovement.myCharacter.transform.position.x;

				// A ring more than 40 units behind is hidden: a ring at x = 10 with the character
				// at x = 55 gives -45.
				if(eachDist < -40.0f)
				{
					RingManager.Singleton.Rings[i].gameObject.SetActive(false);
				}

			}
		}
	}
}
