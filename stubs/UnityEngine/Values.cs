// Stand-in for Unity's engine: its values, input, log, random numbers and resources.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1);
		public static Color green => new Color(0, 1, 0);
		public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public static float Round(float f) => (float)Math.Round(f);
	}

	public static class Random
	{
		static System.Random generator = new System.Random();
		public static void InitState(int seed) => generator = new System.Random(seed);
		/// <summary>
		/// Never reaches 1 in this stub, since NextDouble excludes it; Unity's Random.value can
		/// return 1.
		/// </summary>
		public static float value => (float)generator.NextDouble();
		public static int Range(int min, int max) => generator.Next(min, max);
	}

	// The host sets the mouse.
	public static class Input
	{
		public static bool leftButton;
		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// Only button 0 is backed by the flag the host sets, so any other button reads false here,
		/// unlike Unity, which reports the real button.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && leftButton;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	public static class Resources
	{
		// A .png gives a Sprite named after its file, any other file a TextAsset; nothing found gives null.
		public static Object Load(string path)
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			if (Path.GetExtension(file) == ".png") return new Sprite { name = Path.GetFileNameWithoutExtension(file) };
			return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}

		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}
}
