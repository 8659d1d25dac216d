/*
 * Moves one of four reused tile objects ahead of the player and fills it with pooled rings when
 * the player enters a trigger that carries this component. While armed, each instance rolls
 * tileChoice every frame. OnTriggerEnter, on a trigger named Trigger1 to Trigger4, picks a tile
 * from that roll and the player's floor name, moves it to spawnPoint with spawnTile, then calls
 * SpawnRing four times. SpawnRing takes an inactive ring from ObjectPooler and, through
 * SpawnRingAtPos, places it at the next spawn point of the chosen tile. Leaving the trigger rearms
 * the instance and resets the spawn point index.
 */
using UnityEngine;
using System.Collections.Generic;

public class InfiniteRunnerTiles : MonoBehaviour {

    /// <summary>
    /// The four tiles are never instantiated here; spawnTile only moves and unrotates the one
    /// picked.
    /// </summary>
    public GameObject Tile1;
    public GameObject Tile2;
    public GameObject Tile3;
    public GameObject Tile4;

    /// <summary>
    /// Read at spawn time, so the tile goes wherever this point is at the moment the trigger fires.
    /// </summary>
    public Transform spawnPoint;
    /// <summary>
    /// Spawn point from the latest SpawnRingAtPos call; SpawnRing sets the ring's position relative
    /// to it.
    /// </summary>
    private Transform ringSpawnPos;
    /// <summary>
    /// Added to ringSpawns in this order, so index 0 is point 1; SetupRingPos shifts each along x
    /// at Start.
    /// </summary>
    public Transform ringSpawnPoint1;
    public Transform ringSpawnPoint2;
    public Transform ringSpawnPoint3;
    public Transform ringSpawnPoint4;
    /// <summary>
    /// Set in SpawnRingAtPos to the component found on or under the chosen tile; the ring spawn
    /// list used is that instance's, not this one's.
    /// </summary>
    private InfiniteRunnerTiles tileRunner;
    /// <summary>
    /// Read by OnTriggerEnter together with the player's floor name to choose which tile to move.
    /// </summary>
    private int tileChoice;
    /// <summary>
    /// Armed flag: true from Start and after each OnTriggerExit, cleared by the first tile spawn in
    /// OnTriggerEnter. This limits each pass through a trigger to one tile and holds the roll fixed
    /// until exit.
    /// </summary>
    private bool IsActive;
    /// <summary>
    /// Number, 1 to 4, of the tile the latest trigger moved.
    /// </summary>
    private int platformJustSpawned;
    /// <summary>
    /// The player's currentFloorName, copied on trigger entry and compared against the names Tile1
    /// to Tile4.
    /// </summary>
    public string currentTile;
    /// <summary>
    /// Ring taken from the pool by the current SpawnRing call; SpawnRingAtPos parents it to the
    /// chosen spawn point.
    /// </summary>
    public GameObject obj;
    /// <summary>
    /// Index of the next ring spawn point. SpawnRing increments it before use, so from -1 the four
    /// calls per tile use 0, 1, 2 and 3; OnTriggerExit puts it back to -1.
    /// </summary>
    public int rndPosVal = -1;

    /// <summary>
    /// Filled in Start by SetupRingPos. Other instances read it through SpawnRingAtPos, so indexes
    /// 0 to 3 exist only once this instance's Start has run.
    /// </summary>
    List<Transform> ringSpawns = new List<Transform>();
	// Use this for initialization
	void Start () {

        IsActive = true;
        SetupRingPos();
	}
	
	// Update is called once per frame
	void Update () {
        // A value from 1 to 3, because the upper bound of the int overload is exclusive, is rolled
        // every frame while armed, so the tileChoice == 4 branches never run.
        if(IsActive)
        tileChoice = Random.Range(1, 4);
	}

    /// <summary>
    /// Tile numbers 1 to 4 select Tile1 to Tile4; the tile is placed at spawnPoint with identity
    /// rotation, and any other number leaves every tile where it is.
    /// </summary>
    void spawnTile(int tile)
    {
        switch(tile)
        {
            case 1:
                Tile1.transform.position = new Vector3(spawnPoint.position.x, spawnPoint.position.y, spawnPoint.position.z);

                Tile1.transform.rotation = Quaternion.identity;
                break;
            case 2:
                Tile2.transform.position = new Vector3(spawnPoint.position.x, spawnPoint.position.y, spawnPoint.position.z);
                
                Tile2.transform.rotation = Quaternion.identity;
                break;
            case 3:
                Tile3.transform.position = new Vector3(spawnPoint.position.x, spawnPoint.position.y, spawnPoint.position.z);

                Tile3.transform.rotation = Quaternion.identity;
                break;

            case 4:
                Tile4.transform.position = new Vector3(spawnPoint.position.x, spawnPoint.position.y, spawnPoint.position.z);
                
                Tile4.transform.rotation = Quaternion.identity;
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Places one pooled ring at the next spawn point of the given tile, with random height and
    /// scale chosen by ring type. If the pool returns null, it returns before rndPosVal is
    /// advanced, so the later rings in the same batch take the earlier spawn points.
    /// </summary>
    void SpawnRing(GameObject tile)
    {  
        obj = ObjectPooler.current.getPooledObject();
        if (obj == null) return;
        // The ring stays inactive while it is moved and scaled; each type branch below reactivates
        // it.
        obj.SetActive(false);
        rndPosVal++;
        
        // Each check passes the same index along. A value above 3, which only a fifth call before
        // OnTriggerExit would produce, matches none of them and leaves ringSpawnPos at the
        // previous ring's point.
        if (rndPosVal == 0)
        {
            ringSpawnPos = SpawnRingAtPos(rndPosVal, tile);
        }

        if(rndPosVal == 1)
        {
            ringSpawnPos = SpawnRingAtPos(rndPosVal, tile);
        }

        if (rndPosVal == 2)
        {
            ringSpawnPos = SpawnRingAtPos(rndPosVal, tile);
        }

        if (rndPosVal == 3)
        {
            ringSpawnPos = SpawnRingAtPos(rndPosVal, tile);
        }
        
        // Ring type is told apart by the name Instantiate gives a clone of each prefab, so a ring
        // whose name differs from all three is never positioned or activated. VRing: 4 to 6 units
        // above the spawn point, uniform scale 0.6 to 1.
        if (obj.gameObject.name.Equals("VRing(Clone)"))
        {
             obj.transform.position = new Vector3(ringSpawnPos.position.x, ringSpawnPos.position.y 
                 + Random.Range(4.0f, 6.0f),ringSpawnPos.position.z);
            float randomScale = Random.Range(0.6f, 1.0f);
            obj.transform.localScale = new Vector3(randomScale, randomScale, randomScale);
            obj.SetActive(true);
        }

        // HRing: same height band, with a larger scale from 1.0 to 1.2.
        if(obj.gameObject.name.Equals("HRing(Clone)"))
        {
             obj.transform.position = new Vector3(ringSpawnPos.position.x, ringSpawnPos.position.y 
                 + Random.Range(4.0f, 6.0f),ringSpawnPos.position.z);
            
            float randomScale = Random.Range(1.0f, 1.2f);
            obj.transform.localScale = new Vector3(randomScale, randomScale, randomScale);
            obj.SetActive(true);
        }

        // ARing sits a little lower, 3.5 to 6 units up, with scale 0.6 to 1.
        if (obj.gameObject.name.Equals("ARing(Clone)"))
        {
            obj.transform.position = new Vector3(ringSpawnPos.position.x, ringSpawnPos.position.y
                + Random.Range(3.5f, 6.0f), ringSpawnPos.position.z);

            float randomScale = Random.Range(0.6f, 1.0f);
            // The int overload excludes its upper bound, so the tilt about x is a whole number of
            // degrees from -45 to 44; the y angle is fixed at 90.
            float randomX = Random.Range(-45, 45);
            obj.transform.localScale = new Vector3(randomScale, randomScale, randomScale);
            obj.transform.rotation = Quaternion.Euler(randomX, 90, 0);
            obj.SetActive(true);
        }
        
    }


    /// <summary>
    /// Returns the given tile's ring spawn point at index and makes the current ring its child, so
    /// the ring follows that point when it moves. Tiles not named Tile1 to Tile4 get null. The loop
    /// returns ringSpawns[index] on the first i whose object matches it, at the latest when i
    /// reaches index, so the result is the same for any i. An index outside 0 to Count - 1 makes
    /// the list indexer throw ArgumentOutOfRangeException.
    /// </summary>
    public Transform SpawnRingAtPos(int index, GameObject tile)
    {
        if (tile.name.Equals("Tile1") || tile.name.Equals("Tile2") || tile.name.Equals("Tile3") || tile.name.Equals("Tile4"))
        {
            // GetComponentInChildren also checks the tile object itself, and with several matches
            // the first one found supplies the list.
            tileRunner = tile.GetComponentInChildren<InfiniteRunnerTiles>();
            for (int i = 0; i < tileRunner.ringSpawns.Count; i++)
            {
                if (tileRunner.ringSpawns[i].gameObject == tileRunner.ringSpawns[index].gameObject)
                {
                    obj.transform.parent = tileRunner.ringSpawns[index].transform;   
                    return tileRunner.ringSpawns[index];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Spreads the four points along x by 5, 20, 35 and 50 units from where they were placed. For
    /// example, points that all start at x 0 end at 5, 20, 35 and 50, so rings in index order sit
    /// 15 units apart. This runs once per instance, at Start.
    /// </summary>
    void SetupRingPos()
    {
        ringSpawns.Add(ringSpawnPoint1);
        ringSpawns.Add(ringSpawnPoint2);
        ringSpawns.Add(ringSpawnPoint3);
        ringSpawns.Add(ringSpawnPoint4);

        ringSpawnPoint1.transform.position = new Vector3(ringSpawnPoint1.transform.position.x + 5, ringSpawnPoint1.transform.position.y, ringSpawnPoint1.transform.position.z);
        ringSpawnPoint2.transform.position = new Vector3(ringSpawnPoint2.transform.position.x + 20, ringSpawnPoint2.transform.position.y, ringSpawnPoint2.transform.position.z);
        ringSpawnPoint3.transform.position = new Vector3(ringSpawnPoint3.transform.position.x + 35, ringSpawnPoint3.transform.position.y, ringSpawnPoint3.transform.position.z);
        ringSpawnPoint4.transform.position = new Vector3(ringSpawnPoint4.transform.position.x + 50, ringSpawnPoint4.transform.position.y, ringSpawnPoint4.transform.position.z);
        
    }

    /// <summary>
    /// Only the player gets past the first check, and only a trigger named Trigger1 to Trigger4
    /// does anything. Each name has its own table that maps the held roll and the player's floor
    /// name to a tile. Checked case by case, every branch moves a tile other than the one named in
    /// currentFloorName, so the tile being stood on is never relocated. The player object must
    /// carry MainCharacterMovement, whose currentFloorName is updated while it stands on a
    /// CollidableTile.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag != "Player") return;
        // Trigger1 table: roll 1 gives Tile2, or Tile3 on Tile2; roll 2 gives Tile2, or Tile4 on
        // Tile2; roll 3 gives Tile3, or Tile2 on Tile3.
        if (this.gameObject.name.Equals("Trigger1"))
        {
            currentTile = other.gameObject.GetComponent<MainCharacterMovement>().currentFloorName;
            // IsActive is cleared in the first matching branch, so the later tileChoice checks in the
            // same call do not fire again.
            if (other.gameObject.tag == "Player" && tileChoice == 1 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile2")) {
                    // The tile is moved first; the four SpawnRing calls then read its spawn points
                    // as they stand after the move, using points 0 to 3 in turn.
                    spawnTile(3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);

                    // Recorded after the rings are placed; only the tile number is kept, not the
                    // roll or the floor name.
                    platformJustSpawned = 3;
                    Debug.Log("3"); }
                else
                {
                    spawnTile(2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    platformJustSpawned = 2;
                    Debug.Log("2"); 
                }

            }
            if (other.gameObject.tag == "Player" && tileChoice == 2 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile2")) {
                    spawnTile(4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    platformJustSpawned = 4;
                    Debug.Log("4"); 
                }
                else
                {
                    spawnTile(2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    platformJustSpawned = 2;
                    Debug.Log("2"); 
                }
            }
            if (other.gameObject.tag == "Player" && tileChoice == 3 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile3")) { 
                    spawnTile(2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    platformJustSpawned = 2;
                    Debug.Log("2");
                }
                else
                {
                    spawnTile(3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    platformJustSpawned = 3;
                    Debug.Log("3"); 
                }
            }
            if (other.gameObject.tag == "Player" && tileChoice == 4 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile4")) {
                    spawnTile(2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    platformJustSpawned = 2;
                    Debug.Log("2"); 
                }
                else
                {
                    spawnTile(4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    platformJustSpawned = 4;
                    Debug.Log("4"); 
                }
            }
        }

        // Trigger2 table: roll 1 gives Tile1, or Tile4 on Tile1; roll 2 gives Tile3, or Tile1 on
        // Tile3; roll 3 gives Tile3, or Tile1 on Tile3.
        if (this.gameObject.name.Equals("Trigger2"))
        {
            currentTile = other.gameObject.GetComponent<MainCharacterMovement>().currentFloorName;
            if (other.gameObject.tag == "Player" && tileChoice == 2 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile3")) {
                    spawnTile(1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    platformJustSpawned = 1;
                    Debug.Log("1");
                }
                else
                {
                    spawnTile(3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    platformJustSpawned = 3;
                    Debug.Log("3"); 
                }
            }
            // For example, with roll 1 and the player on Tile1, Tile4 is moved to spawnPoint and
            // gets rings at its points 0 to 3; on any other floor Tile1 is used instead.
            if (other.gameObject.tag == "Player" && tileChoice == 1 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile1")) {
                    spawnTile(4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    platformJustSpawned = 4;
                    Debug.Log("4"); 
                }
                else
                {
                    spawnTile(1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    platformJustSpawned = 1;
                    Debug.Log("1"); 


                }
            }
            if (other.gameObject.tag == "Player" && tileChoice == 3 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile3")) { 
                    spawnTile(1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1); 
                    platformJustSpawned = 1;
                    Debug.Log("1"); 
                }
                else
                {
                    spawnTile(3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    platformJustSpawned = 3;
                    Debug.Log("3"); 
                }
            }
            if (other.gameObject.tag == "Player" && tileChoice == 4 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile4")) {
                    spawnTile(3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    platformJustSpawned = 3;
                    Debug.Log("3"); 
                }
                else
                {
                    spawnTile(4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    platformJustSpawned = 4;
                    Debug.Log("4"); 
                }
            }
        }

        // Trigger3 table: roll 1 gives Tile1, or Tile4 on Tile1; roll 2 gives Tile2, or Tile1 on
        // Tile2; roll 3 gives Tile4, or Tile2 on Tile4.
        if (this.gameObject.name.Equals("Trigger3"))
        {
            currentTile = other.gameObject.GetComponent<MainCharacterMovement>().currentFloorName;
            if (other.gameObject.tag == "Player" && tileChoice == 3 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile4")) {
                    spawnTile(2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    platformJustSpawned = 2;
                    Debug.Log("2"); 
                }
                else
                {
                    spawnTile(4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    platformJustSpawned = 4;
                    Debug.Log("4"); 
                }
            }
            if (other.gameObject.tag == "Player" && tileChoice == 1 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile1")) {
                    spawnTile(4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    platformJustSpawned = 4;
                    Debug.Log("4"); 
                }
                else
                {
                    spawnTile(1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    platformJustSpawned = 1;
                    Debug.Log("1"); 
                }
            }
            if (other.gameObject.tag == "Player" && tileChoice == 2 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile2")) { 
                    spawnTile(1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    platformJustSpawned = 1;
                    Debug.Log("1"); 
                }
                else
                {
                    spawnTile(2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    platformJustSpawned = 2;
                    Debug.Log("2"); 
                }
            }
            if (other.gameObject.tag == "Player" && tileChoice == 4 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile4")) {
                    spawnTile(1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    platformJustSpawned = 1;
                    Debug.Log("1"); 
                }
                else
                {
                    spawnTile(4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    SpawnRing(Tile4);
                    platformJustSpawned = 4;
                    Debug.Log("4"); 
                }
            }
        }


        // Trigger4 table: roll 1 gives Tile1, or Tile2 on Tile1; roll 2 gives Tile2, or Tile1 on
        // Tile2; roll 3 gives Tile3, or Tile2 on Tile3.
        if (this.gameObject.name.Equals("Trigger4"))
        {
            Debug.Log("Just hit trigger 4");
            currentTile = other.gameObject.GetComponent<MainCharacterMovement>().currentFloorName;
            if (other.gameObject.tag == "Player" && tileChoice == 1 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile1")) {
                    spawnTile(2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    
                    platformJustSpawned = 2;
                    Debug.Log("2"); 
                }
                else
                {
                    spawnTile(1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    platformJustSpawned = 1;
                    Debug.Log("1"); 
                }
            }
            if (other.gameObject.tag == "Player" && tileChoice == 2 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile2")) {
                    spawnTile(1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    SpawnRing(Tile1);
                    platformJustSpawned = 1;
                    Debug.Log("1"); 
                }
                else
                {
                    spawnTile(2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    platformJustSpawned = 2;
                    Debug.Log("2"); 
                }
            }
            if (other.gameObject.tag == "Player" && tileChoice == 3 && IsActive == true)
            {
                IsActive = false;
                if (currentTile.Equals("Tile3")) {
                    spawnTile(2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    SpawnRing(Tile2);
                    platformJustSpawned = 2;
                    Debug.Log("2"); 
                }
                else
                {
                    spawnTile(3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    SpawnRing(Tile3);
                    platformJustSpawned = 3;
                    Debug.Log("3"); 
                }
            }

        }

    }

    /// <summary>
    /// Runs for any collider leaving, with no tag check, so any exit rearms the trigger and
    /// restarts ring placement at spawn point 0.
    /// </summary>
    void OnTriggerExit()
    {
        IsActive = true;
        rndPosVal = -1;
    }

    

}
