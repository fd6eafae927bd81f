// Stand-in for the Unity engine: Object, GameObject, Transform, Component, Behaviour, MonoBehaviour.
// Unity does not run here; these keep the game's scripts running on simulated frames (see Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		internal bool bDestroyed;
		string sName = string.Empty;

		public virtual string name {
			get { return sName; }
			set { sName = value; }
		}

		internal bool alive {
			get { return !bDestroyed; }
		}

		public static implicit operator bool (Object o)
		{
			return !ReferenceEquals (o, null) && o.alive;
		}

		public static bool operator == (Object a, Object b)
		{
			bool bNoA = !a;
			bool bNoB = !b;
			if (bNoA || bNoB) {
				return bNoA && bNoB;
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object o)
		{
			return ReferenceEquals (this, o) || (o == null && !alive);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public override string ToString ()
		{
			return name;
		}

		public static Object Instantiate (Object original)
		{
			return Engine.Clone (original);
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)Engine.Clone (original);
		}

		public static void Destroy (Object obj, float t = 0f)
		{
			Engine.ScheduleDestroy (obj, t);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> lComponents = new List<Component> ();
		internal bool bActiveSelf = true;
		// A prefab placeholder: missing children and components are made on request.
		internal bool bPlaceholder;
		// False for prefab assets, which get no callbacks.
		internal bool bInScene;
		readonly Transform tTransform;

		public GameObject () : this ("New Game Object")
		{
		}

		public GameObject (string name) : this (name, true)
		{
		}

		internal GameObject (string name, bool bScene)
		{
			this.name = name;
			bInScene = bScene;
			tTransform = new Transform ();
			tTransform.go = this;
			lComponents.Add (tTransform);
			if (bScene) {
				Engine.lScene.Add (this);
			}
		}

		public Transform transform {
			get { return tTransform; }
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return bActiveSelf; }
		}

		public bool activeInHierarchy {
			get { return bActiveSelf && (tTransform.tParent == null || tTransform.tParent.go.activeInHierarchy); }
		}

		public bool active {
			get { return activeInHierarchy; }
			set { SetActive (value); }
		}

		public void SetActive (bool value)
		{
			bActiveSelf = value;
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			c.go = this;
			lComponents.Add (c);
			if (bInScene) {
				Engine.Awake (c);
			}
			return c;
		}

		public T GetComponent<T> ()
		{
			return (T)(object)GetComponent (typeof (T));
		}

		public Component GetComponent (Type type)
		{
			foreach (Component c in lComponents) {
				if (type.IsInstanceOfType (c) && c.alive) {
					return c;
				}
			}
			if (bPlaceholder && typeof (Component).IsAssignableFrom (type) && !type.IsAbstract) {
				return AddComponent (type);
			}
			return null;
		}

		public Component GetComponent (string type)
		{
			Type t = Engine.FindType (type);
			return t == null ? null : GetComponent (t);
		}

		// What is on the object now, without making anything.
		internal Component FindComponent (Type type)
		{
			foreach (Component c in lComponents) {
				if (type.IsInstanceOfType (c) && c.alive) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T> ()
		{
			List<T> l = new List<T> ();
			foreach (Component c in lComponents) {
				if (c is T && c.alive) {
					l.Add ((T)(object)c);
				}
			}
			return l.ToArray ();
		}

		public T GetComponentInChildren<T> ()
		{
			Component c = FindComponent (typeof (T));
			if (c != null) {
				return (T)(object)c;
			}
			foreach (Transform t in tTransform.lChildren) {
				T r = t.go.GetComponentInChildren<T> ();
				if (r != null) {
					return r;
				}
			}
			return default (T);
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (Component c in lComponents.ToArray ()) {
				if (c is MonoBehaviour && c.alive) {
					Engine.Message ((MonoBehaviour)c, methodName, value);
				}
			}
		}

		public void SendMessage (string methodName, SendMessageOptions options)
		{
			SendMessage (methodName, null, options);
		}

		public void SendMessageUpwards (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			for (Transform t = tTransform; t != null; t = t.tParent) {
				t.go.SendMessage (methodName, value, options);
			}
		}

		public static GameObject Find (string name)
		{
			foreach (GameObject go in Engine.lScene) {
				if (go.alive && go.activeInHierarchy && (name.StartsWith ("/") ? "/" + Engine.PathOf (go) == name : ("/" + Engine.PathOf (go)).EndsWith ("/" + name))) {
					return go;
				}
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject {
			get { return go; }
		}

		public Transform transform {
			get { return go.transform; }
		}

		public override string name {
			get { return go.name; }
			set { go.name = value; }
		}

		public T GetComponent<T> ()
		{
			return go.GetComponent<T> ();
		}

		public Component GetComponent (Type type)
		{
			return go.GetComponent (type);
		}

		public Component GetComponent (string type)
		{
			return go.GetComponent (type);
		}

		public T GetComponentInChildren<T> ()
		{
			return go.GetComponentInChildren<T> ();
		}

		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.SendMessage (methodName, value, options);
		}

		public void SendMessageUpwards (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.SendMessageUpwards (methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		internal bool bEnabled = true;

		public bool enabled {
			get { return bEnabled; }
			set { bEnabled = value; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool bAwoken;
		internal bool bStarted;

		public Coroutine StartCoroutine (string methodName, object value = null)
		{
			MethodInfo mi = Engine.FindMethod (GetType (), methodName, value != null);
			if (mi == null) {
				Engine.LogException (new MissingMethodException (GetType ().Name, methodName));
				return null;
			}
			IEnumerator e = (IEnumerator)Engine.Call (this, mi, value);
			return e == null ? null : Engine.StartCoroutine (this, methodName, e);
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			return Engine.StartCoroutine (this, null, routine);
		}

		public void StopCoroutine (string methodName)
		{
			Engine.StopCoroutines (this, methodName);
		}

		public void StopCoroutine (IEnumerator routine)
		{
			foreach (Coroutine c in Engine.lCoroutines) {
				if (c.owner == this && c.e == routine) {
					c.bDone = true;
				}
			}
		}

		public void StopAllCoroutines ()
		{
			Engine.StopCoroutines (this, null);
		}

		public void Invoke (string methodName, float time)
		{
			Engine.lInvokes.Add (new Engine.Invocation { owner = this, sName = methodName, dAt = Engine.dTime + time });
		}

		public bool IsInvoking (string methodName)
		{
			return Engine.lInvokes.Exists (i => i.owner == this && i.sName == methodName);
		}

		public bool IsInvoking ()
		{
			return Engine.lInvokes.Exists (i => i.owner == this);
		}

		public void CancelInvoke (string methodName)
		{
			Engine.lInvokes.RemoveAll (i => i.owner == this && i.sName == methodName);
		}

		public void CancelInvoke ()
		{
			Engine.lInvokes.RemoveAll (i => i.owner == this);
		}

		public static void print (object message)
		{
			Debug.Log (message);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform tParent;
		internal readonly List<Transform> lChildren = new List<Transform> ();
		public Vector3 localPosition = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return tParent; }
			set { SetParent (value); }
		}

		public Vector3 position {
			get { return tParent == null ? localPosition : tParent.position + localPosition; }
			set { localPosition = tParent == null ? value : value - tParent.position; }
		}

		public void SetParent (Transform p, bool worldPositionStays = true)
		{
			if (tParent != null) {
				tParent.lChildren.Remove (this);
			}
			tParent = p;
			if (p != null) {
				p.lChildren.Add (this);
			}
		}

		public int childCount {
			get { return lChildren.Count; }
		}

		public Transform GetChild (int index)
		{
			return lChildren [index];
		}

		public IEnumerator GetEnumerator ()
		{
			return lChildren.ToArray ().GetEnumerator ();
		}

		public Transform FindChild (string path)
		{
			return Find (path);
		}

		// On a placeholder a missing child is made, as the prefab would hold it.
		public Transform Find (string path)
		{
			Transform t = this;
			foreach (string sPart in path.Split ('/')) {
				Transform tNext = null;
				foreach (Transform c in t.lChildren) {
					if (c.go.name == sPart && c.go.alive) {
						tNext = c;
						break;
					}
				}
				if (tNext == null) {
					if (!t.go.bPlaceholder) {
						return null;
					}
					GameObject goNew = new GameObject (sPart, t.go.bInScene);
					goNew.bPlaceholder = true;
					goNew.transform.SetParent (t);
					tNext = goNew.transform;
				}
				t = tNext;
			}
			return t;
		}
	}
}
