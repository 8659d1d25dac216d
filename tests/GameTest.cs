using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in holds one scene, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the host's own scenes, physics and typed commands.
/// </summary>
public abstract class GameTest
{
	protected const float Hole = 0, Rim = 1.25f;
	protected static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), $"runner-tests-{Environment.ProcessId}.prefs");

	static GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsFile);
		Console.SetError(TextWriter.Null);
		Scenes.Register();
	}

	protected static MainCharacterMovement Player => MainCharacterMovement.myCharacter;
	protected static Vector3 At => Player.transform.position;
	protected static Vector3 Velocity => Player.GetComponent<Rigidbody>().velocity;

	protected static string Do(string command) => Program.Command(command);

	/// <summary>
	/// From the title screen into a new run, with these bests stored.
	/// </summary>
	protected static string Play(int bestRing = 0, int bestDist = 0)
	{
		UnityEngine.Random.InitState(3);
		PlayerPrefs.SetInt("highestRing", bestRing);
		PlayerPrefs.SetInt("highestDist", bestDist);
		Application.LoadLevel("Title");
		return Do("start");
	}

	protected static void RunPast(float x)
	{
		while (At.x <= x)
			Do("run 1");
	}

	protected static bool Anim(GameObject thing, string state) => thing.GetComponent<Animator>().GetBool(state);

	protected static string Hud(GameObject display) => display.GetComponent<Text>().text;

	protected static int Count(string name) => Engine.objects.Count(o => o.name == name);

	protected static GameObject[] ActiveRings() =>
		ObjectPooler.current.pooledObjects.Where(r => r.activeInHierarchy).OrderBy(r => r.transform.position.x).ToArray();

	/// <summary>
	/// Puts a ring's hole in the running player's way, off hole radii above the player's centre.
	/// </summary>
	protected static GameObject Aim(GameObject ring, float off)
	{
		var p = ring.transform.position;
		ring.transform.position = new Vector3(p.x, At.y + SideScrollPhysics.PlayerCentre + off * ring.transform.localScale.y, p.z);
		return ring;
	}

	/// <summary>
	/// Passes the first of the first tile's rings and hits the other three: game over.
	/// </summary>
	protected static void PlayToGameOver(int bestRing = 0, int bestDist = 0)
	{
		Play(bestRing, bestDist);
		RunPast(Scenes.TriggerAt);
		var rings = ActiveRings();
		Aim(rings[0], Hole);
		foreach (var ring in rings.Skip(1))
			Aim(ring, Rim);
		RunPast(rings[3].transform.position.x);
		Do("run 50");
	}
}
