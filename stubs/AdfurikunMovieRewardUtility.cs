// Stand-in for the Adfurikun movie reward SDK component: plays a reward movie watched to its end and reports to the source object.
using System.Collections;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	public enum ADF_MovieStatus
	{
		INIT,
		START,
		PLAYING,
		COMPLETE,
		CLOSE,
		CANCEL,
		FAILED
	}

	GameObject goSrc = null;

	public void setMovieRewardSrcObject (GameObject go)
	{
		goSrc = go;
	}

	public void playMovieReward ()
	{
		Engine.Print ("ad: movie reward play");
		StartCoroutine ("playMovie");
	}

	public void reloadMovieReward ()
	{
		Engine.Print ("ad: movie reward reload");
	}

	IEnumerator playMovie ()
	{
		yield return null;
		sendStatus (ADF_MovieStatus.START);
		yield return new WaitForSeconds (3f);
		sendStatus (ADF_MovieStatus.COMPLETE);
		yield return new WaitForSeconds (0.5f);
		sendStatus (ADF_MovieStatus.CLOSE);
	}

	void sendStatus (ADF_MovieStatus status)
	{
		ArrayList vars = new ArrayList ();
		vars.Add ((int)status);
		vars.Add ("movie " + status.ToString ());
		vars.Add (((int)status).ToString ());
		goSrc.SendMessage ("MovieRewardCallback", vars);
	}
}
