//ボタンの有効・無効
public class BtnActController
{
	/// <summary>
	/// While false, GameButtonManager.OnClick forwards no taps from any button.
	/// </summary>
	public static bool MsButtonFlg = false;
}
