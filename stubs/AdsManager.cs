// Stand-in for the ad manager (banner, icon and interstitial ads): prints what it would show or hide.
using UnityEngine;

public class AdsManager
{
	public static AdsManager instance = new AdsManager ();

	public void ctrlShowBanner (int iNo, bool bShow)
	{
		Engine.Print ("ad: banner " + iNo + (bShow ? " show" : " hide"));
	}

	public void ctrlShowIcon (int iNo, bool bShow)
	{
		Engine.Print ("ad: icon " + iNo + (bShow ? " show" : " hide"));
	}

	public void ctrlShowInters (bool bShow, float fValue)
	{
		Engine.Print ("ad: interstitial" + (bShow ? " show " : " hide ") + fValue);
	}
}
