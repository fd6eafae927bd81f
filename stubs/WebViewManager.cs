// Stand-in for the in-app web view manager: prints what it would show or hide.
using UnityEngine;

public class WebViewManager
{
	public static WebViewManager instance = new WebViewManager ();

	public void setShow (string url, int left, int top, int right, int bottom)
	{
		Engine.Print ("webview: show " + url + " margins " + left + " " + top + " " + right + " " + bottom);
	}

	public void setHide ()
	{
		Engine.Print ("webview: hide");
	}
}
