// The host's part: the game's two scenes, built in code where Unity would load them from scene files.
// Sizes, positions, masses and speeds are the scenes' data.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	public const float TileLength = 60, TriggerAt = 45;
	public static startgame startButton;
	public static RotateAround orbiter;
	public static levelStatusManager status;
	public static GameObject[] tiles;
	public static LevelScoller background;
	static GameObject vRing, hRing, aRing;

	public static void Register()
	{
		Application.scenesInBuild["Title"] = Title;
		Application.scenesInBuild["MainLevel"] = MainLevel;
		Physics.contacts = SideScrollPhysics.Step;
		vRing = Ring("VRing");
		hRing = Ring("HRing");
		aRing = Ring("ARing");
	}

	static GameObject Ring(string name)
	{
		var ring = GameObject.CreatePrefab(name);
		ring.tag = "Ring";
		ring.AddComponent<Collider>();
		ring.AddComponent<Animator>().AttachStateBehaviour("Collected", new spawnFlorish());
		ring.AddComponent<HitRing>();
		return ring;
	}

	static GameObject Place(string name, Transform parent, float x)
	{
		var point = new GameObject(name);
		point.transform.position = parent.position + new Vector3(x, 0, 0);
		point.transform.parent = parent;
		return point;
	}

	static GameObject Hud(string name, string text)
	{
		var hud = new GameObject(name);
		hud.AddComponent<Text>().text = text;
		return hud;
	}

	static void Title()
	{
		startButton = new GameObject("Start Button").AddComponent<startgame>();
		var target = new GameObject("Target");
		var orbiting = new GameObject("Orbiter");
		orbiting.transform.position = new Vector3(3, 0, 0);
		orbiter = orbiting.AddComponent<RotateAround>();
		orbiter.Target = target.transform;
		orbiter.Speed = 45;
	}

	static void MainLevel()
	{
		new GameObject("RingManager").AddComponent<RingManager>();

		var player = new GameObject("Player") { tag = "Player" };
		player.AddComponent<Animator>();
		var movement = player.AddComponent<MainCharacterMovement>();
		player.GetComponent<Rigidbody>().mass = 100;
		movement.footTrans = Place("Foot", player.transform, 0).transform;
		movement.startPoint = new GameObject("StartPoint");
		movement.startPoint.transform.position = new Vector3(5, 0, 0);

		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.transform.position = new Vector3(0, 3, -10);
		var lens = camera.AddComponent<Camera>();
		lens.pixelWidth = 1280;
		lens.pixelHeight = 720;
		camera.AddComponent<CameraSmoothFollow>().ZOffSet = -10;

		// Tile1 is under the start; the others wait far behind until a trigger moves them ahead.
		tiles = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			tiles[i] = new GameObject("Tile" + (i + 1)) { tag = "CollidableTile" };
			tiles[i].transform.position = new Vector3(-1000 * i, 0, 0);
			tiles[i].AddComponent<Collider>();
			tiles[i].AddComponent<Renderer>();
		}
		for (int i = 0; i < 4; i++)
		{
			var tile = tiles[i].transform;
			var trigger = Place("Trigger" + (i + 1), tile, TriggerAt);
			trigger.AddComponent<Collider>();
			var runner = trigger.AddComponent<InfiniteRunnerTiles>();
			runner.Tile1 = tiles[0];
			runner.Tile2 = tiles[1];
			runner.Tile3 = tiles[2];
			runner.Tile4 = tiles[3];
			runner.spawnPoint = Place("SpawnPoint", tile, TileLength).transform;
			runner.ringSpawnPoint1 = Place("RingSpawn1", tile, 0).transform;
			runner.ringSpawnPoint2 = Place("RingSpawn2", tile, 0).transform;
			runner.ringSpawnPoint3 = Place("RingSpawn3", tile, 0).transform;
			runner.ringSpawnPoint4 = Place("RingSpawn4", tile, 0).transform;
		}

		var pooler = new GameObject("ObjectPooler").AddComponent<ObjectPooler>();
		pooler.VRingObject = vRing;
		pooler.HRingObject = hRing;
		pooler.ARingObject = aRing;

		status = new GameObject("LevelStatus").AddComponent<levelStatusManager>();
		status.distanceDisplay = Hud("Distance", "");
		status.ringScoreDisplay = Hud("RingScore", "0");
		status.bestDistDisplay = Hud("BestDistance", "");
		status.bestRingDisplay = Hud("BestRings", "");
		status.gameOverCanvasObject = new GameObject("GameOverCanvas");
		status.gameOverCanvasObject.AddComponent<Animator>();
		status.Live1 = new GameObject("Life1");
		status.Live2 = new GameObject("Life2");
		status.Live3 = new GameObject("Life3");
		status.Tile1 = tiles[0];
		status.Tile2 = tiles[1];
		status.Tile3 = tiles[2];
		status.Tile4 = tiles[3];

		background = new GameObject("Background").AddComponent<LevelScoller>();
		background.transform.position = new Vector3(0, 5, 20);
		background.scrollSpeed = 2;
		background.tileSizeZ = 20;
	}
}
