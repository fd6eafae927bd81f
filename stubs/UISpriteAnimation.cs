// Stand-in for NGUI's UISpriteAnimation: plays the atlas frames named namePrefix* while enabled.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public string namePrefix = "";

	// The frames are art that is not here, so there is nothing to rewind.
	public void ResetToBeginning ()
	{
	}
}
