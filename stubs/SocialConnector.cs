// Stand-in for SocialConnector: the native share sheet; prints what would be shared.
using UnityEngine;

public class SocialConnector
{
	public static void Share (string text, string url, string textureUrl)
	{
		Engine.Print ("share: text=\"" + text + "\" url=\"" + url + "\" image=\"" + textureUrl + "\"");
	}
}
