// A stand-in for the Unity engine: input, logging, resources, saved preferences, scene loading,
// the camera and materials. It is no renderer: a material only keeps its colours.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>();

		/// <summary>
		/// Set by the host: whether a button is held.
		/// </summary>
		public static void SetButton(string buttonName, bool down)
		{
			if (down)
				held.Add(buttonName);
			else
				held.Remove(buttonName);
		}

		public static bool GetButton(string buttonName) => held.Contains(buttonName);

		public static float GetAxis(string axisName) => held.Contains(axisName) ? 1 : 0;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public static class Resources
	{
		static readonly Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();

		/// <summary>
		/// The game's resources are missing art: each is a blank prefab named after the path's last part.
		/// </summary>
		public static Object Load(string path)
		{
			if (!loaded.TryGetValue(path, out var asset))
				loaded[path] = asset = GameObject.CreatePrefab(path.Split('/').Last());
			return asset;
		}
	}

	/// <summary>
	/// Kept in a file, read on first use; UNITY_PLAYERPREFS names another file.
	/// </summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		static string FilePath => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-standin", "PlayerPrefs.txt");

		static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
			? File.ReadAllLines(FilePath).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
			: new Dictionary<string, int>();

		public static int GetInt(string key) => Values.TryGetValue(key, out var value) ? value : 0;

		public static void SetInt(string key, int value) => Values[key] = value;

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application
	{
		/// <summary>
		/// Set by the host: the scenes in the build, each with what builds it.
		/// </summary>
		public static readonly Dictionary<string, Action> scenesInBuild = new Dictionary<string, Action>();

		public static string loadedLevelName { get; private set; }

		public static void LoadLevel(string name)
		{
			if (!scenesInBuild.TryGetValue(name, out var build))
				throw new ArgumentException($"Scene '{name}' couldn't be loaded because it has not been added to the build");
			Engine.Clear();
			loadedLevelName = name;
			build();
		}
	}

	public class Camera : Behaviour
	{
		public int pixelWidth, pixelHeight;

		public static Camera main => Engine.Scene<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
	}

	public class Renderer : Component
	{
		/// <summary>
		/// Each renderer has its own copy.
		/// </summary>
		public Material material { get; private set; } = new Material();

		internal override void Copied() => material = new Material(material);
	}

	public class Material
	{
		readonly Dictionary<string, Color> colors;

		public Material(Material source = null) => colors = new Dictionary<string, Color>(source?.colors ?? new Dictionary<string, Color>());

		public void SetColor(string name, Color value) => colors[name] = value;

		public Color GetColor(string name) => colors.GetValueOrDefault(name);
	}
}
