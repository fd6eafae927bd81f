/*
 * Forwards a tap as the message functionName(intArgument) up the parent chain, only while
 * BtnActController.MsButtonFlg is true.
 */
using UnityEngine;
using System.Collections;

public class GameButtonManager : MonoBehaviour
{
	public string functionName;
	public int intArgument;

	//NGUIからタップ時に呼ばれる
	public void OnClick ()
	{
		if (BtnActController.MsButtonFlg) {
			gameObject.SendMessageUpwards (functionName, intArgument, SendMessageOptions.DontRequireReceiver);
		}
	}
}
