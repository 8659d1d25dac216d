/*
 * Plays each job through typed commands and checks positions, velocities, animator flags, HUD text
 * and stored prefs. Every test first resets the single scene with Play, PlayToGameOver or a title
 * load, then advances frames with "run" and "jump". Ring tests share one path: running past the
 * first tile's trigger places four pooled rings, which Aim then sets up for a pass or a hit.
 */
using System;
using System.Diagnostics;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job in shared/JOBS.md.
/// </summary>
public class JobTests : GameTest
{
	[Fact]
	public void StartButtonLoadsMainLevel()
	{
		Application.LoadLevel("Title");
		Assert.StartsWith("Distance Travelled:", Do("start"));
		Assert.Equal("MainLevel", Application.loadedLevelName);
	}

	[Fact]
	public void OrbiterTurnsAroundTargetAtSpeed()
	{
		Application.LoadLevel("Title");
		Do("run 100");
		var p = Scenes.orbiter.transform.position;
		Assert.Equal(0, p.x, 3);
		Assert.Equal(-3, p.z, 3);
	}

	[Fact]
	public void PlayerRunsAtTopSpeed()
	{
		Play();
		// A hundred frames come first so the player is at top speed, and the next frame must then
		// move exactly maxVel times deltaTime.
		Do("run 100");
		float x = At.x;
		Do("run 1");
		Assert.Equal(Player.maxVel * Time.deltaTime, At.x - x, 4);
		Assert.True(At.x > 15);
		Assert.Equal(Player.maxVel, Velocity.x);
		Assert.True(Anim(Player.gameObject, "Moving"));
	}

	[Fact]
	public void JumpRisesWhileHeldAndLandsWithDust()
	{
		Play();
		Do("run 20");
		float peak = 0, lastRise = 0, held = 0;
		// Eighty held frames are enough to rise, fall and land, since the loop must end with the
		// player back at height zero.
		for (int i = 0; i < 80; i++)
		{
			float before = Velocity.y;
			Do("jump 1");
			if (i == 0)
				Assert.True(Anim(Player.gameObject, "Jumping"));
			// Counts the frames still boosted above 11 upward, and that count must equal
			// jumpTimeFrames.
			held += Velocity.y > 11 ? 1 : 0;
			// On a falling frame in the air, the change in velocity is one frame of gravity scaled
			// by one plus gravityMultiplier.
			if (At.y > 0 && before < 0)
				lastRise = Velocity.y - before;
			peak = Math.Max(peak, At.y);
		}
		Assert.Equal(Player.jumpTimeFrames, held);
		Assert.InRange(peak, 4.3f, 5f);
		Assert.Equal(Physics.gravity.y * (1 + Player.gravityMultiplier) * Time.deltaTime, lastRise, 3);
		Assert.Equal(0, At.y);
		// There are two dust clouds, one at take-off and one on landing.
		Assert.Equal(2, Count("PolygonJumpLandDust(Clone)"));
		Assert.False(Anim(Player.gameObject, "Jumping"));
		Assert.Equal("Tile1", Player.currentFloorName);
	}

	[Fact]
	public void CameraFollowsPlayerOnX()
	{
		Play();
		Do("run 100");
		Assert.Equal(new Vector3(At.x, 3, -10), Camera.main.transform.position);
	}

	[Fact]
	public void BackgroundScrollsBackAndRepeats()
	{
		Play();
		float last = Scenes.background.transform.position.x;
		int wraps = 0;
		for (int i = 0; i < 600; i++)
		{
			Do("run 1");
			float x = Scenes.background.transform.position.x;
			// Each frame the background steps back 0.04 or wraps forward across its 20-unit range:
			// -0.04 + 20 = 19.96. Six hundred steps of 0.04 cover 24 units, so at least one wrap
			// must happen.
			Assert.InRange(x, -20, 0);
			Assert.Equal(x - last < 0 ? -0.04f : 19.96f, x - last, 3);
			wraps += x > last ? 1 : 0;
			last = x;
		}
		Assert.True(wraps > 0);
	}

	[Fact]
	public void TriggerMovesAnotherTileAheadWithFourRings()
	{
		Play();
		RunPast(Scenes.TriggerAt);
		// After the trigger, exactly one tile sits at TileLength, and it is not the starting floor
		// Tile1.
		var moved = Scenes.tiles.Single(t => t.transform.position.x == Scenes.TileLength);
		Assert.NotEqual("Tile1", moved.name);
		var rings = ActiveRings();
		// The rings are 15 apart, and their grandparent transform is the moved tile.
		Assert.Equal(new float[] { 65, 80, 95, 110 }, rings.Select(r => r.transform.position.x));
		Assert.All(rings, r => Assert.Same(moved.transform, r.transform.parent.parent));
		Assert.All(rings, r => Assert.InRange(r.transform.position.y, 3.5f, 6));
		Assert.All(rings, r => Assert.InRange(r.transform.localScale.x, 0.6f, 1.2f));
		Assert.Contains(rings, r => r.name == "ARing(Clone)" && !r.transform.rotation.Equals(Quaternion.identity));
	}

	[Fact]
	public void PoolHoldsThreeInactiveRingsOfEachType()
	{
		Play();
		var pool = ObjectPooler.current.pooledObjects;
		Assert.Equal(9, pool.Count);
		Assert.All(pool, r => Assert.False(r.activeSelf));
		Assert.All(new[] { "VRing(Clone)", "HRing(Clone)", "ARing(Clone)" }, n => Assert.Equal(3, pool.Count(r => r.name == n)));
		Assert.Contains(ObjectPooler.current.getPooledObject(), pool);
	}

	[Fact]
	public void RingPassedIsCollectedThenReturned()
	{
		Play();
		RunPast(Scenes.TriggerAt);
		var ring = Aim(ActiveRings()[0], Hole);
		var hitRing = ring.GetComponent<HitRing>();
		// Passing through the hole sets Collected and passed, spawns one flourish and registers
		// the ring with RingManager. Two frames later passed is cleared, but the ring stays active
		// until it is culled.
		RunPast(ring.transform.position.x);
		Assert.True(Anim(ring, "Collected"));
		Assert.True(hitRing.passed);
		Assert.Equal(1, Count("RingFlorish(Clone)"));
		Assert.Contains(hitRing, RingManager.Singleton.Rings);
		Do("run 2");
		Assert.False(hitRing.passed);
		Assert.True(ring.activeSelf);
		Do("run 25");
		Assert.False(ring.activeSelf);
	}

	[Fact]
	public void RingHitCostsLifeAndIcon()
	{
		Play();
		RunPast(Scenes.TriggerAt);
		var ring = Aim(ActiveRings()[0], Rim);
		RunPast(ring.transform.position.x);
		// maxLives holds the live count: one hit takes it from three to two and hides the Live1
		// icon first.
		Assert.Equal(2, Player.maxLives);
		Assert.False(Scenes.status.Live1.activeSelf);
		Assert.True(Scenes.status.Live2.activeSelf);
	}

	[Fact]
	public void HudShowsDistanceRingsAndBests()
	{
		Play(4, 250);
		Do("run 1");
		// Distance is measured from x = 5, so the first frame shows 0m. The bests show the values
		// passed to Play.
		Assert.Equal("Distance Travelled: \n0m", Hud(Scenes.status.distanceDisplay));
		Assert.Equal("Furthest distance\n250m", Hud(Scenes.status.bestDistDisplay));
		Assert.Equal("Best ring score\n4", Hud(Scenes.status.bestRingDisplay));
		RunPast(Scenes.TriggerAt);
		var rings = ActiveRings();
		Aim(rings[0], Hole);
		Aim(rings[1], Hole);
		RunPast(rings[1].transform.position.x);
		Do("run 1");
		float x = At.x;
		Do("run 1");
		Assert.Equal("2", Hud(Scenes.status.ringScoreDisplay));
		// The text shows the distance of the frame before.
		Assert.Equal($"Distance Travelled: \n{Mathf.RoundToInt(x - 5)}m", Hud(Scenes.status.distanceDisplay));
	}

	[Fact]
	public void PastThreeHundredRunsFasterOnBlueTiles()
	{
		Play();
		Assert.Equal(8, Player.maxVel);
		// 306 - 5 = 301m, which is past the 300m edge, and the player must still be on the ground.
		RunPast(306);
		Assert.Equal(10, Player.maxVel);
		Assert.Equal(0, At.y);
		Assert.All(Scenes.tiles, t => Assert.Equal(Color.blue, t.GetComponent<Renderer>().material.GetColor("_Color")));
	}

	[Fact]
	public void RingsFortyBehindAreTurnedOff()
	{
		Play();
		RunPast(Scenes.TriggerAt);
		var first = ActiveRings()[0];
		// The first ring is at 65. It stays on at 39.5 behind and turns off at 40 behind, while
		// nearer rings behind the player, such as the one at 80, stay active.
		RunPast(first.transform.position.x + 39.5f);
		Assert.True(first.activeSelf);
		RunPast(first.transform.position.x + 40);
		Assert.False(first.activeSelf);
		Assert.Contains(ActiveRings(), r => r.transform.position.x < At.x);
	}

	[Fact]
	public void GameOverStopsPlayerAndSavesBests()
	{
		PlayToGameOver();
		Assert.True(Anim(Scenes.status.gameOverCanvasObject, "GameOver"));
		Assert.True(Anim(Player.gameObject, "Failed"));
		// The stopped player holds position for 50 more frames. The saved distance is that stop
		// point less 5, and the ring best is 1 for the single ring passed.
		float stoppedAt = At.x;
		Do("run 50");
		Assert.Equal(stoppedAt, At.x, 2);
		int distance = Mathf.RoundToInt(At.x - 5);
		Assert.Equal(1, PlayerPrefs.GetInt("highestRing"));
		Assert.Equal(distance, PlayerPrefs.GetInt("highestDist"));

		// The next run of the game reads them from disk.
		var run = Process.Start(new ProcessStartInfo("dotnet", "example.dll") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true });
		// The child inherits UNITY_PLAYERPREFS, so it reads the same prefs file. Closing its input
		// after start and quit lets it end.
		run.StandardInput.Write("start\nquit\n");
		run.StandardInput.Close();
		// Output is read to the end before waiting, so a full pipe cannot stall the exit.
		var shown = run.StandardOutput.ReadToEnd();
		run.WaitForExit();
		Assert.Contains($"Furthest distance {distance}m | Best ring score 1", shown);
	}

	[Fact]
	public void RestartBeginsFreshRunKeepingBests()
	{
		PlayToGameOver();
		var shown = Do("restart");
		// Restart shows all three life icons, keeps the saved bests, clears every ring and lets
		// the player run again.
		Assert.Contains("Lives shown: Life1 Life2 Life3\n", shown);
		Assert.Contains($"Furthest distance {PlayerPrefs.GetInt("highestDist")}m | Best ring score 1", shown);
		Assert.Equal(3, Player.maxLives);
		Assert.Empty(ActiveRings());
		Do("run 50");
		Assert.True(Velocity.x > 0);
	}
}
