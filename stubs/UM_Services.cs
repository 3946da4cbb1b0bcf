// Stand-ins for the platform services behind the UM_ classes (ads, billing, leaderboards and
// achievements, sharing, notifications). None of them can be had here: each says on the console
// what was asked. Billing never succeeds: BuyItem answers with Lobby_Manager.me.InAppFail().
using UnityEngine;

public class UM_Ad
{
	public static UM_Ad me = new UM_Ad();
	public void Post_Load() { Debug.Log("UM_Ad: Post_Load"); }
	public void Post_AD() { Debug.Log("UM_Ad: Post_AD"); }
}

public class UM_Billing
{
	public static UM_Billing me = new UM_Billing();
	public void BuyItem(int item)
	{
		Debug.Log("UM_Billing: BuyItem " + item + " refused");
		Lobby_Manager.me.InAppFail();
	}
}

public class UM_GameService
{
	public static UM_GameService me = new UM_GameService();
	public void ReportScore(int score) { Debug.Log("UM_GameService: ReportScore " + score); }
	public void ReportArchievement(string id) { Debug.Log("UM_GameService: ReportArchievement " + id); }
	public void Show_Board() { Debug.Log("UM_GameService: Show_Board"); }
	public void Show_Arch() { Debug.Log("UM_GameService: Show_Arch"); }
}

public class UM_Social
{
	public static UM_Social me = new UM_Social();
	public void ScreenshotToFacebook() { Debug.Log("UM_Social: ScreenshotToFacebook"); }
	public void ScreenshotToTwitter() { Debug.Log("UM_Social: ScreenshotToTwitter"); }
	public void ShareLinkToFaceBook() { Debug.Log("UM_Social: ShareLinkToFaceBook"); }
	public void ShareLinkToTwitter() { Debug.Log("UM_Social: ShareLinkToTwitter"); }
}

public class UM_Notifications
{
	public static UM_Notifications me = new UM_Notifications();
	public void End_Noti() { Debug.Log("UM_Notifications: End_Noti"); }
}
