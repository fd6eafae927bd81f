using UnityEngine;
using System.Collections;

namespace MyLibrary
{
	public class MyMethod
	{
		/// <summary>
		/// Instantiates the prefab at path under parent, keeping the prefab's local position, at scale one.
		/// </summary>
		public static GameObject _ObjectInstanceStartRetrun (string path, Transform parent)
		{
			GameObject goTmp = (GameObject)Object.Instantiate (Resources.Load (path));
			Vector3 v3Pos = goTmp.transform.localPosition;
			goTmp.transform.SetParent (parent, false);
			goTmp.transform.localPosition = v3Pos;
			goTmp.transform.localScale = Vector3.one;
			return goTmp;
		}

		public static void setParrent (ref GameObject child, ref GameObject parent, Vector3 scale, Vector3 position, string name)
		{
			child.transform.SetParent (parent.transform, false);
			child.transform.localScale = scale;
			child.transform.localPosition = position;
			if (name != string.Empty) {
				child.name = name;
			}
		}
	}
}
