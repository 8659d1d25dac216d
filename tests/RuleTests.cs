/*
 * Checks the rules under the jobs, often by forcing states directly: sending collision and trigger
 * messages, moving the start point, filling the pool or turning off its growth. Each test then
 * advances frames and checks lives, speeds, colours, stored bests or which pooled rings are
 * active.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests : GameTest
{
	[Fact]
	public void ReleasingCutsTheRiseAndNoJumpStartsInTheAir()
	{
		Play();
		Do("run 20");
		// Five held frames are followed by a release, so the next frame loses exactly one frame of
		// scaled gravity. Holding again in the air neither restores the rise nor adds dust.
		Do("jump 5");
		float rising = Velocity.y;
		Do("run 1");
		Assert.Equal(rising + Physics.gravity.y * (1 + Player.gravityMultiplier) * Time.deltaTime, Velocity.y, 3);
		Do("jump 5");
		Assert.True(Velocity.y < rising - 2);
		Assert.Equal(1, Count("PolygonJumpLandDust(Clone)"));
		float peak = 0;
		for (int i = 0; i < 40; i++, peak = System.Math.Max(peak, At.y))
			Do("run 1");
		// A cut jump peaks at 2.2 to 2.7, against 4.3 to 5 for a full hold.
		Assert.InRange(peak, 2.2f, 2.7f);
	}

	[Fact]
	public void LivesNeverGoBelowZero()
	{
		Play();
		var ring = ObjectPooler.current.pooledObjects[0].GetComponent<Collider>();
		string shown = null;
		for (int i = 0; i < 4; i++)
		{
			// Four hits land against three lives, each a collision with a pooled ring's collider,
			// and the count stops at 0.
			Player.gameObject.SendMessage("OnCollisionEnter", new Collision(ring, Vector3.right * -1));
			shown = Do("run 1");
		}
		Assert.Equal(0, Player.maxLives);
		Assert.Contains("Lives shown: none | GAME OVER", shown);
	}

	[Fact]
	public void EachDistanceBandSetsTopSpeedAndTileColour()
	{
		Play();
		var bands = new[] { (150, 8f, Color.red), (450, 10f, Color.blue), (1000, 12f, Color.green), (2000, 15f, Color.cyan) };
		foreach (var (distance, top, colour) in bands)
		{
			// Moving the start point back sets the distance directly: 150 gives 8 and red, 450
			// gives 10 and blue, 1000 gives 12 and green, 2000 gives 15 and cyan.
			Player.startPoint.transform.position = new Vector3(At.x - distance, 0, 0);
			Do("run 1");
			Assert.Equal(top, Player.maxVel);
			Assert.Equal(colour, Scenes.tiles[2].GetComponent<Renderer>().material.GetColor("_Color"));
		}
	}

	[Fact]
	public void StoredBestIsReplacedOnlyWhenBeaten()
	{
		// A ring score of 1 does not beat 5, so 5 stays. The run reaches at least 105m, which
		// beats 50, so the distance is replaced.
		PlayToGameOver(5, 50);
		Assert.Equal(5, PlayerPrefs.GetInt("highestRing"));
		Assert.Equal(Mathf.RoundToInt(At.x - 5), PlayerPrefs.GetInt("highestDist"));
		Assert.Contains("Best ring score 5", Do("run 1"));
	}

	/// <summary>
	/// Every pooled ring is made active far ahead at 1000, so none is free and none is culled when
	/// the trigger asks for four.
	/// </summary>
	static void InUseAhead() => ObjectPooler.current.pooledObjects.ForEach(r =>
	{
		r.transform.position = new Vector3(1000, 0, 0);
		r.SetActive(true);
	});

	static bool OnNextTile(GameObject ring) => ring.transform.position.x > Scenes.TileLength && ring.transform.position.x < 2 * Scenes.TileLength;

	[Fact]
	public void FullPoolGrowsWithVRings()
	{
		Play();
		InUseAhead();
		RunPast(Scenes.TriggerAt);
		var pool = ObjectPooler.current.pooledObjects;
		// The pool holds nine rings plus four new VRings, all four placed on the next tile.
		Assert.Equal(13, pool.Count);
		Assert.All(pool.Skip(9), r => Assert.Equal("VRing(Clone)", r.name));
		Assert.Equal(4, ActiveRings().Count(OnNextTile));
	}

	[Fact]
	public void FullPoolWithoutGrowthPlacesNothing()
	{
		Play();
		ObjectPooler.current.willGrow = false;
		InUseAhead();
		RunPast(Scenes.TriggerAt);
		// Without growth the tile still moves, but it gets no rings.
		Assert.Equal(9, ObjectPooler.current.pooledObjects.Count);
		Assert.Contains(Scenes.tiles, t => t.transform.position.x == Scenes.TileLength);
		Assert.DoesNotContain(ActiveRings(), OnNextTile);
	}

	[Fact]
	public void TriggerFiresOnceUntilLeft()
	{
		Play();
		var trigger = Scenes.tiles[0].GetComponentInChildren<InfiniteRunnerTiles>().gameObject;
		var me = Player.GetComponent<Collider>();
		// A second enter without an exit places nothing. After an exit, entering again places a
		// second set at the same x values.
		trigger.SendMessage("OnTriggerEnter", me);
		trigger.SendMessage("OnTriggerEnter", me);
		Assert.Equal(4, ActiveRings().Length);
		trigger.SendMessage("OnTriggerExit", me);
		trigger.SendMessage("OnTriggerEnter", me);
		Assert.Equal(new float[] { 65, 65, 80, 80, 95, 95, 110, 110 }, ActiveRings().Select(r => r.transform.position.x));
	}

	/// <summary>
	/// Uses the first ring once, lets it go back to the pool and runs on until the next tile takes
	/// it again.
	/// </summary>
	static GameObject ReuseFirstRing(float off)
	{
		Play();
		RunPast(Scenes.TriggerAt);
		var ring = Aim(ActiveRings()[0], off);
		RunPast(ring.transform.position.x);
		// Thirty frames past the ring return it to the pool, and the next tile's trigger takes it
		// again.
		Do("run 30");
		Assert.False(ring.activeSelf);
		RunPast(Scenes.TileLength + Scenes.TriggerAt);
		Assert.True(ring.activeSelf);
		return ring;
	}

	[Fact]
	public void RingHitInEachUseIsNeverCollected()
	{
		// The ring is hit in both uses, so lives fall from three to one, and it is never counted,
		// marked passed or given a flourish.
		var ring = Aim(ReuseFirstRing(Rim), Rim);
		RunPast(ring.transform.position.x);
		Assert.True(Anim(ring, "Hit"));
		Assert.False(ring.GetComponent<HitRing>().passed);
		Assert.Equal(1, Player.maxLives);
		Assert.Equal(0, Scenes.status.ringScore);
		Assert.Equal(0, Count("RingFlorish(Clone)"));
	}

	[Fact]
	public void RingBackFromPoolPlaysAsNew()
	{
		var ring = ReuseFirstRing(Hole);
		// A reused ring starts without SpawnFlorish set and stays active through 50 frames.
		Assert.False(Anim(ring, "SpawnFlorish"));
		Do("run 50");
		Assert.True(ring.activeSelf);
	}
}
