// Stand-in for the Unity engine: value types, maths, time, randomness, logging, screen, input and
// components without behaviour of their own (colliders, audio sources, animations).
using System;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public Vector3 (float x, float y) : this (x, y, 0f)
		{
		}

		public static Vector3 zero {
			get { return new Vector3 (0, 0, 0); }
		}

		public static Vector3 one {
			get { return new Vector3 (1, 1, 1); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator - (Vector3 a)
		{
			return new Vector3 (-a.x, -a.y, -a.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator * (float d, Vector3 a)
		{
			return a * d;
		}

		public static Vector3 operator / (Vector3 a, float d)
		{
			return new Vector3 (a.x / d, a.y / d, a.z / d);
		}

		public static bool operator == (Vector3 a, Vector3 b)
		{
			return (a - b).magnitude < 1e-5f;
		}

		public static bool operator != (Vector3 a, Vector3 b)
		{
			return !(a == b);
		}

		public override bool Equals (object o)
		{
			return o is Vector3 && this == (Vector3)o;
		}

		public override int GetHashCode ()
		{
			return x.GetHashCode () ^ y.GetHashCode () ^ z.GetHashCode ();
		}

		public float magnitude {
			get { return (float)Math.Sqrt (x * x + y * y + z * z); }
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01 (t);
			return a + (b - a) * t;
		}

		public static float Distance (Vector3 a, Vector3 b)
		{
			return (a - b).magnitude;
		}

		public override string ToString ()
		{
			return "(" + x.ToString ("0.0") + ", " + y.ToString ("0.0") + ", " + z.ToString ("0.0") + ")";
		}
	}

	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v)
		{
			return new Vector3 (v.x, v.y, 0);
		}
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;
		// The angles it was made from; nothing here rotates.
		public Vector3 eulerAngles;

		public static Quaternion identity {
			get { return new Quaternion { w = 1f }; }
		}

		public static Quaternion Euler (float x, float y, float z)
		{
			double cx = Math.Cos (x * Math.PI / 360), sx = Math.Sin (x * Math.PI / 360);
			double cy = Math.Cos (y * Math.PI / 360), sy = Math.Sin (y * Math.PI / 360);
			double cz = Math.Cos (z * Math.PI / 360), sz = Math.Sin (z * Math.PI / 360);
			return new Quaternion {
				x = (float)(sx * cy * cz + cx * sy * sz),
				y = (float)(cx * sy * cz - sx * cy * sz),
				z = (float)(cx * cy * sz - sx * sy * cz),
				w = (float)(cx * cy * cz + sx * sy * sz),
				eulerAngles = new Vector3 (x, y, z)
			};
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color (float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color (1, 1, 1, 1); }
		}

		public static Color black {
			get { return new Color (0, 0, 0, 1); }
		}

		public static Color clear {
			get { return new Color (0, 0, 0, 0); }
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Round (float f)
		{
			return (float)Math.Round (f, MidpointRounding.ToEven);
		}

		public static int RoundToInt (float f)
		{
			return (int)Round (f);
		}

		public static int FloorToInt (float f)
		{
			return (int)Math.Floor (f);
		}

		public static float Abs (float f)
		{
			return Math.Abs (f);
		}

		public static float Min (float a, float b)
		{
			return Math.Min (a, b);
		}

		public static float Max (float a, float b)
		{
			return Math.Max (a, b);
		}

		public static int Min (int a, int b)
		{
			return Math.Min (a, b);
		}

		public static int Max (int a, int b)
		{
			return Math.Max (a, b);
		}

		public static float Clamp (float value, float min, float max)
		{
			return value < min ? min : (value > max ? max : value);
		}

		public static float Clamp01 (float value)
		{
			return Clamp (value, 0f, 1f);
		}

		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Clamp01 (t);
		}

		public static float Sin (float f)
		{
			return (float)Math.Sin (f);
		}

		public static float Cos (float f)
		{
			return (float)Math.Cos (f);
		}
	}

	public static class Random
	{
		static System.Random rnd = new System.Random ();

		public static void InitState (int seed)
		{
			rnd = new System.Random (seed);
		}

		public static int Range (int min, int max)
		{
			return min >= max ? min : rnd.Next (min, max);
		}

		/// <summary>
		/// Unity's float Range can return max; NextDouble here stays below 1, so max itself is
		/// never returned.
		/// </summary>
		public static float Range (float min, float max)
		{
			return min + (float)rnd.NextDouble () * (max - min);
		}

		public static float value {
			get { return (float)rnd.NextDouble (); }
		}
	}

	public static class Time
	{
		public static float deltaTime {
			get { return Engine.FrameTime; }
		}

		public static float time {
			get { return (float)Engine.dTime; }
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Engine.Print ("Debug.Log: " + message);
		}

		public static void LogWarning (object message)
		{
			Engine.Print ("Debug.LogWarning: " + message);
		}

		public static void LogError (object message)
		{
			Engine.Print ("Debug.LogError: " + message);
		}
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

	public static class Screen
	{
		public static ScreenOrientation orientation = ScreenOrientation.Portrait;
	}

	// The device's gyroscope: it reads zero unless a test sets it.
	public class Gyroscope
	{
		public bool enabled;
		public Quaternion attitude = Quaternion.identity;
		public Vector3 gravity;
		public Vector3 rotationRate;
		public Vector3 userAcceleration;
	}

	public static class Input
	{
		public static Gyroscope gyro = new Gyroscope ();
	}

	public class Collider : Behaviour
	{
	}

	public class BoxCollider : Collider
	{
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// Always 0 in this stub, where Unity gives the clip's length in seconds.
		/// </summary>
		public float length {
			get { return 0f; }
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		bool bPlaying;

		/// <summary>
		/// True from Play until Stop here; in Unity it turns false by itself when a clip that does
		/// not loop comes to its end.
		/// </summary>
		public bool isPlaying {
			get { return bPlaying; }
		}

		public void Play ()
		{
			// No sound is played: this stub only sets the flag and prints the object's and clip's
			// names.
			bPlaying = true;
			Engine.Print ("audio " + gameObject.name + ": " + (clip != null ? clip.name : string.Empty));
		}

		public void Stop ()
		{
			bPlaying = false;
		}
	}

	public class Animation : Behaviour
	{
		string sPlaying;

		public bool isPlaying {
			get { return sPlaying != null; }
		}

		/// <summary>
		/// Unity plays the default clip and returns false when there is none; this stub always
		/// returns true and records an empty name unless one is already set, so isPlaying stays
		/// true until Stop.
		/// </summary>
		public bool Play ()
		{
			sPlaying = sPlaying ?? string.Empty;
			return true;
		}

		public bool Play (string animation)
		{
			sPlaying = animation;
			return true;
		}

		public bool IsPlaying (string animation)
		{
			return sPlaying == animation;
		}

		public void Stop ()
		{
			sPlaying = null;
		}
	}
}
