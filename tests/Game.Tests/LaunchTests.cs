using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void FirstLaunchGoesToTheOpeningThenTheTitleAndTheDoll ()
	{
		Launch ();
		Assert.True (Printed ("LoadLevel: OpenningScene"));
		Assert.Equal (1, PlayerPrefs.GetInt ("iOPShowFlg"));
		Assert.True (Printed ("audio VOICE: System/Title"));
		Assert.NotNull (Find ("CharaStand"));
		Assert.NotNull (Find ("Items/Item5"));
		Assert.Equal ("50", Text ("TotalCounter/Number"));
		NoExceptions ();
	}
}
