// The host's part: does what the Unity player does for this game. It loads the title scene, runs the
// frames, takes typed commands for the keyboard and the buttons, and after each prints the screen.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	const string Usage = "Commands: start | run N | jump N (N frames of 0.02 s, Jump held) | restart | quit";

	public static void Main()
	{
		Scenes.Register();
		Application.LoadLevel("Title");
		Console.WriteLine(Usage + "\n" + Screen());
		for (string line; (line = Console.ReadLine()) != null;)
		{
			var shown = Command(line);
			if (shown == null)
				break;
			Console.WriteLine(shown);
		}
	}

	/// <summary>
	/// Carries out one typed command and returns what the screen then shows, or null for quit.
	/// </summary>
	public static string Command(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case "quit":
				return null;
			case "start" when Application.loadedLevelName == "Title":
				Scenes.startButton.StartGame();
				Engine.Frame();
				return Screen();
			case "restart" when Application.loadedLevelName == "MainLevel" && GameOver():
				Scenes.status.Restart();
				Engine.Frame();
				return Screen();
			case "run":
			case "jump":
				if (words.Length != 2 || !int.TryParse(words[1], out int frames) || frames < 0)
					return Usage;
				Input.SetButton("Jump", words[0] == "jump");
				for (int i = 0; i < frames; i++)
					Engine.Frame();
				Input.SetButton("Jump", false);
				return Screen();
			case "start":
			case "restart":
				return "That button is not on this screen.\n" + Screen();
			default:
				return Usage;
		}
	}

	static bool GameOver() => Scenes.status.gameOverCanvasObject.GetComponent<Animator>().GetBool("GameOver");

	static string Read(GameObject hud) => hud.GetComponent<Text>().text.Replace("\n", " ");

	public static string Screen()
	{
		if (Application.loadedLevelName == "Title")
			return $"Title screen, with a Start button; the orbiter is at {Scenes.orbiter.transform.position}";
		var status = Scenes.status;
		var player = MainCharacterMovement.myCharacter;
		var lives = new[] { status.Live1, status.Live2, status.Live3 }.Where(l => l.activeSelf).Select(l => l.name);
		var colour = Scenes.tiles[0].GetComponent<Renderer>().material.GetColor("_Color");
		var colours = new[] { ("red", Color.red), ("blue", Color.blue), ("green", Color.green), ("cyan", Color.cyan) };
		var rings = ObjectPooler.current.pooledObjects
			.Where(r => r.activeInHierarchy && r.transform.position.x >= player.transform.position.x)
			.OrderBy(r => r.transform.position.x)
			.Select(r => r.transform.position.x.ToString("0.0") + " at height " + r.transform.position.y.ToString("0.00") + " (feet " +
				(r.transform.position.y - SideScrollPhysics.PlayerCentre - SideScrollPhysics.HoleRadius * r.transform.localScale.y).ToString("0.00") + " to " +
				(r.transform.position.y - SideScrollPhysics.PlayerCentre + SideScrollPhysics.HoleRadius * r.transform.localScale.y).ToString("0.00") + ")");
		return $"{Read(status.distanceDisplay)} | Ring score: {Read(status.ringScoreDisplay)} | {Read(status.bestDistDisplay)} | {Read(status.bestRingDisplay)}\n" +
			$"Lives shown: {(lives.Any() ? string.Join(" ", lives) : "none")}{(GameOver() ? " | GAME OVER (restart)" : "")}\n" +
			$"Player at {player.transform.position}, velocity {player.GetComponent<Rigidbody>().velocity} | camera x {Camera.main.transform.position.x:0.00} | background x {Scenes.background.transform.position.x:0.00}\n" +
			$"Tiles: {colours.FirstOrDefault(c => c.Item2.Equals(colour)).Item1 ?? "unlit"}\n" +
			$"Rings active: {ObjectPooler.current.pooledObjects.Count(r => r.activeInHierarchy)}; ahead at x: {string.Join(", ", rings)}";
	}
}
