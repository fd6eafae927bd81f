// Stand-in for NGUI's UISprite: a widget showing an atlas sprite by name, filled by fillAmount.
public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}
