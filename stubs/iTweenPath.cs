// Stand-in for iTween's iTweenPath: the static cache of named paths.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath> ();
}
