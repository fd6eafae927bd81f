// Stand-in for NGUI's UISprite: a widget showing an atlas sprite by name, filled by fillAmount (kept within 0..1).
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName = "";
	float fFillAmount = 1f;

	public float fillAmount {
		get { return fFillAmount; }
		set { fFillAmount = Mathf.Clamp01 (value); }
	}
}
