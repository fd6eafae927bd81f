// Stand-in for NGUI's UIWidget: the base of the drawn widgets, with color, alpha and depth.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth = 0;

	public float alpha {
		get { return color.a; }
		set { color = new Color (color.r, color.g, color.b, value); }
	}
}
