// Stand-in for the Unity engine's player loop: frames of simulated time, callbacks, coroutines, Invoke,
// deferred Destroy, level loads, prefab copies and the console (printed lines and exceptions).
// Not part of Unity's API: the host and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string sName;
		internal IEnumerator e;
		internal double dWaitUntil;
		internal Coroutine waitFor;
		internal bool bDone;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float fSeconds;

		public WaitForSeconds (float seconds)
		{
			fSeconds = seconds;
		}
	}

	public static class Engine
	{
		public const float FrameTime = 1f / 30f;
		internal static double dTime;
		internal static readonly List<GameObject> lScene = new List<GameObject> ();
		internal static readonly List<Coroutine> lCoroutines = new List<Coroutine> ();
		internal static readonly List<Invocation> lInvokes = new List<Invocation> ();
		static readonly List<KeyValuePair<Object, double>> lDestroys = new List<KeyValuePair<Object, double>> ();
		internal static string sPendingLevel;
		static readonly Dictionary<string, MethodInfo> dMethods = new Dictionary<string, MethodInfo> ();

		// Every line the stand-ins print, and every exception the console showed.
		public static readonly List<string> Printed = new List<string> ();
		public static readonly List<Exception> Exceptions = new List<Exception> ();
		// Builds the named scene; the host sets it.
		public static Action<string> LevelLoader;
		public static string ResourcesPath = Path.Combine (AppContext.BaseDirectory, "Resources");
		public static string LoadedLevel = string.Empty;

		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string sName;
			internal double dAt;
		}

		public static void Print (string line)
		{
			Printed.Add (line);
			Console.WriteLine (line);
		}

		public static void LogException (Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) {
				e = e.InnerException;
			}
			Exceptions.Add (e);
			Print ("Exception: " + e.GetType ().Name + ": " + e.Message);
			foreach (string s in (e.StackTrace ?? string.Empty).Split ('\n')) {
				if (s.Trim ().Length > 0 && !s.Contains ("System.Reflection") && !s.Contains ("UnityEngine.Engine")) {
					Console.WriteLine ("    " + s.Trim ());
				}
			}
		}

		// Drops the scene and all state; sDataPath is where PlayerPrefs and screenshots go.
		public static void Reset (string sDataPath = null)
		{
			foreach (GameObject go in lScene.ToArray ()) {
				go.bDestroyed = true;
				foreach (Component c in go.lComponents) {
					c.bDestroyed = true;
				}
			}
			lScene.Clear ();
			lCoroutines.Clear ();
			lInvokes.Clear ();
			lDestroys.Clear ();
			Printed.Clear ();
			Exceptions.Clear ();
			sPendingLevel = null;
			dTime = 0;
			LoadedLevel = string.Empty;
			Resources.dAssets.Clear ();
			Application.sDataPath = sDataPath;
			PlayerPrefs.Unload ();
			Random.InitState (Environment.TickCount);
		}

		public static void LoadLevel (string name)
		{
			Application.LoadLevel (name);
			EndOfFrame ();
		}

		public static void Run (float seconds)
		{
			int iFrames = (int)Math.Round (seconds / FrameTime);
			for (int i = 0; i < iFrames; i++) {
				Frame ();
			}
		}

		public static void Frame ()
		{
			dTime += FrameTime;
			List<MonoBehaviour> lActive = new List<MonoBehaviour> ();
			foreach (GameObject go in lScene.ToArray ()) {
				if (go.alive && go.activeInHierarchy) {
					foreach (Component c in go.lComponents.ToArray ()) {
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.alive && mb.enabled) {
							lActive.Add (mb);
						}
					}
				}
			}
			foreach (MonoBehaviour mb in lActive) {
				if (!mb.bStarted && mb.alive) {
					mb.bStarted = true;
					Callback (mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in lActive) {
				if (mb.alive && mb.enabled && mb.gameObject.activeInHierarchy) {
					Callback (mb, "Update");
				}
			}
			foreach (Invocation inv in lInvokes.ToArray ()) {
				if (inv.dAt <= dTime + 1e-6 && lInvokes.Remove (inv) && inv.owner.alive) {
					Callback (inv.owner, inv.sName);
				}
			}
			foreach (Coroutine co in lCoroutines.ToArray ()) {
				if (co.bDone || !co.owner.alive) {
					continue;
				}
				// As in Unity, deactivating the object stops its coroutines.
				if (!co.owner.gameObject.activeInHierarchy) {
					co.bDone = true;
					continue;
				}
				if (co.dWaitUntil > dTime + 1e-6) {
					continue;
				}
				if (co.waitFor != null && !co.waitFor.bDone) {
					continue;
				}
				Step (co);
			}
			lCoroutines.RemoveAll (c => c.bDone || !c.owner.alive);
			EndOfFrame ();
		}

		// Destroys that are due, then a requested level load.
		public static void EndOfFrame ()
		{
			bool bAgain = true;
			while (bAgain) {
				bAgain = false;
				foreach (KeyValuePair<Object, double> kv in lDestroys.ToArray ()) {
					if (kv.Value <= dTime + 1e-6) {
						lDestroys.Remove (kv);
						DestroyNow (kv.Key);
						bAgain = true;
					}
				}
				if (!bAgain && sPendingLevel != null) {
					string sLevel = sPendingLevel;
					sPendingLevel = null;
					foreach (GameObject go in lScene.ToArray ()) {
						if (go.transform.parent == null) {
							DestroyNow (go);
						}
					}
					lCoroutines.Clear ();
					lInvokes.Clear ();
					lDestroys.Clear ();
					LoadedLevel = sLevel;
					Print ("LoadLevel: " + sLevel);
					if (LevelLoader != null) {
						LevelLoader (sLevel);
					}
					bAgain = true;
				}
			}
		}

		internal static void ScheduleDestroy (Object obj, float t)
		{
			if (!obj) {
				return;
			}
			lDestroys.Add (new KeyValuePair<Object, double> (obj, dTime + t));
		}

		static void DestroyNow (Object obj)
		{
			if (!obj) {
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null) {
				Component c = (Component)obj;
				if (c is Transform) {
					return;
				}
				KillComponent (c);
				c.go.lComponents.Remove (c);
				return;
			}
			foreach (Transform t in go.transform.lChildren.ToArray ()) {
				DestroyNow (t.go);
			}
			go.bDestroyed = true;
			foreach (Component c in go.lComponents.ToArray ()) {
				KillComponent (c);
			}
			go.transform.SetParent (null);
			lScene.Remove (go);
		}

		static void KillComponent (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.bAwoken) {
				Callback (mb, "OnDestroy");
			}
			c.bDestroyed = true;
			if (mb != null) {
				lInvokes.RemoveAll (i => i.owner == mb);
			}
		}

		internal static void Awake (Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.bAwoken) {
				mb.bAwoken = true;
				Callback (mb, "Awake");
			}
		}

		// Calls an engine callback or a message with no argument, if the script has it.
		internal static void Callback (MonoBehaviour mb, string sMethod)
		{
			MethodInfo mi = FindMethod (mb.GetType (), sMethod, false);
			object r = mi == null ? null : Call (mb, mi, null);
			if (r is IEnumerator) {
				StartCoroutine (mb, sMethod, (IEnumerator)r);
			}
		}

		internal static void Message (MonoBehaviour mb, string sMethod, object value)
		{
			MethodInfo mi = FindMethod (mb.GetType (), sMethod, value != null);
			if (mi == null) {
				return;
			}
			object r = Call (mb, mi, value);
			if (r is IEnumerator) {
				StartCoroutine (mb, sMethod, (IEnumerator)r);
			}
		}

		// Invokes mi with value when it takes a parameter; exceptions go to the console.
		internal static object Call (MonoBehaviour mb, MethodInfo mi, object value)
		{
			ParameterInfo[] pi = mi.GetParameters ();
			object[] args = new object[pi.Length];
			for (int i = 0; i < pi.Length; i++) {
				if (i == 0 && value != null) {
					args [i] = pi [i].ParameterType.IsInstanceOfType (value) ? value : Convert.ChangeType (value, pi [i].ParameterType);
				} else {
					args [i] = pi [i].HasDefaultValue ? pi [i].DefaultValue : (pi [i].ParameterType.IsValueType ? Activator.CreateInstance (pi [i].ParameterType) : null);
				}
			}
			try {
				return mi.Invoke (mb, args);
			} catch (Exception e) {
				LogException (e);
				return null;
			}
		}

		// A method of that name on the type or its bases, any access; with an argument one with a parameter first.
		internal static MethodInfo FindMethod (Type type, string sMethod, bool bArg)
		{
			string sKey = type.FullName + ":" + sMethod + ":" + bArg;
			MethodInfo found;
			if (dMethods.TryGetValue (sKey, out found)) {
				return found;
			}
			for (Type t = type; t != null && t != typeof (MonoBehaviour) && found == null; t = t.BaseType) {
				foreach (MethodInfo mi in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (mi.Name != sMethod || mi.GetParameters ().Length > 1) {
						continue;
					}
					if (found == null || (mi.GetParameters ().Length == 1) == bArg) {
						found = mi;
					}
				}
			}
			dMethods [sKey] = found;
			return found;
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, string sName, IEnumerator e)
		{
			Coroutine co = new Coroutine { owner = owner, sName = sName, e = e };
			lCoroutines.Add (co);
			Step (co);
			return co;
		}

		static void Step (Coroutine co)
		{
			co.waitFor = null;
			bool bMore;
			try {
				bMore = co.e.MoveNext ();
			} catch (Exception ex) {
				LogException (ex);
				bMore = false;
			}
			if (!bMore) {
				co.bDone = true;
				return;
			}
			object cur = co.e.Current;
			if (cur is WaitForSeconds) {
				co.dWaitUntil = dTime + ((WaitForSeconds)cur).fSeconds;
			} else if (cur is Coroutine) {
				co.waitFor = (Coroutine)cur;
				co.dWaitUntil = dTime + FrameTime / 2;
			} else if (cur is IEnumerator) {
				co.waitFor = StartCoroutine (co.owner, null, (IEnumerator)cur);
				co.dWaitUntil = dTime + FrameTime / 2;
			} else {
				co.dWaitUntil = dTime + FrameTime / 2;
			}
		}

		internal static void StopCoroutines (MonoBehaviour owner, string sName)
		{
			foreach (Coroutine c in lCoroutines) {
				if (c.owner == owner && (sName == null || c.sName == sName)) {
					c.bDone = true;
				}
			}
		}

		public static Type FindType (string sName)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies ()) {
				Type t = a.GetType (sName, false) ?? a.GetType ("UnityEngine." + sName, false);
				if (t != null) {
					return t;
				}
			}
			return null;
		}

		public static string PathOf (GameObject go)
		{
			return go.transform.parent == null ? go.name : PathOf (go.transform.parent.gameObject) + "/" + go.name;
		}

		// The scene's objects in the order they were made, for the host.
		public static GameObject[] Objects ()
		{
			return lScene.FindAll (go => go.alive).ToArray ();
		}

		// A copy of the object tree with its components and their fields; references inside the tree point
		// to the copy. The copy is in the scene and its scripts wake.
		internal static Object Clone (Object original)
		{
			Component comp = original as Component;
			GameObject src = comp != null ? comp.gameObject : (GameObject)original;
			Dictionary<object, object> map = new Dictionary<object, object> ();
			List<Component> lOld = new List<Component> ();
			GameObject copy = CopyTree (src, null, map, lOld);
			foreach (Component c in lOld) {
				CopyFields (c, (Component)map [c], map);
			}
			foreach (Component c in lOld) {
				Awake ((Component)map [c]);
			}
			return comp != null ? (Object)map [comp] : copy;
		}

		static GameObject CopyTree (GameObject src, Transform parent, Dictionary<object, object> map, List<Component> lOld)
		{
			GameObject copy = new GameObject (src.name, true);
			copy.bPlaceholder = src.bPlaceholder;
			copy.bActiveSelf = src.bActiveSelf;
			copy.transform.SetParent (parent);
			copy.transform.localPosition = src.transform.localPosition;
			copy.transform.localRotation = src.transform.localRotation;
			copy.transform.localScale = src.transform.localScale;
			map [src] = copy;
			map [src.transform] = copy.transform;
			foreach (Component c in src.lComponents) {
				if (c is Transform || !c.alive) {
					continue;
				}
				Component n = (Component)Activator.CreateInstance (c.GetType (), true);
				n.go = copy;
				copy.lComponents.Add (n);
				map [c] = n;
				lOld.Add (c);
			}
			foreach (Transform t in src.transform.lChildren) {
				CopyTree (t.gameObject, copy.transform, map, lOld);
			}
			return copy;
		}

		/// <summary>
		/// Unlike Unity's Instantiate, which copies only serialized fields, this copies every
		/// field, private and NonSerialized ones too. Reference fields other than arrays, such as
		/// dictionaries, point to the same object as in the original.
		/// </summary>
		static void CopyFields (Component c, Component n, Dictionary<object, object> map)
		{
			if (c is Behaviour) {
				((Behaviour)n).bEnabled = ((Behaviour)c).bEnabled;
			}
			for (Type t = c.GetType (); t != typeof (MonoBehaviour) && t != typeof (Behaviour) && t != typeof (Component); t = t.BaseType) {
				foreach (FieldInfo fi in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = fi.GetValue (c);
					object mapped;
					if (v != null && map.TryGetValue (v, out mapped)) {
						v = mapped;
					} else if (v is Array) {
						v = ((Array)v).Clone ();
					}
					fi.SetValue (n, v);
				}
			}
		}
	}
}
