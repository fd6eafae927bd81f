/*
 * Holds an animation name and plays or stops it on this object's Animation; set the name before
 * calling playAnimation.
 */
using UnityEngine;
using System.Collections;

public class CharaManager : MonoBehaviour
{
	string sAnimationName = string.Empty;

	public void changeAnimationName (string sName)
	{
		sAnimationName = sName;
	}

	public void playAnimation ()
	{
		GetComponent<Animation> ().Play (sAnimationName);
	}

	public void StopAnimation ()
	{
		GetComponent<Animation> ().Stop ();
	}
}
