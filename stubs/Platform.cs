// Stand-in for Platform, the game's bridge to the phone's services (store, ads, analytics, online clock),
// which are not rebuilt: billing answers unpaid and credits nothing, ads show nothing, analytics events go
// to Debug.Log, and the online clock is the machine's (online unless GAME_OFFLINE is set).
using System;
using UnityEngine;

public static class Platform
{
	// Analytics (Flurry) event ids.
	public const int LEVEL_PLAY = 1;
	public const int LEVEL_FIRSTPLAY = 2;
	public const int LEVEL_VICTORY = 3;
	public const int LEVEL_FIRSTVICTORY = 4;
	public const int LEVEL_FAILURE = 5;
	public const int LEVEL_FIRSTFAILURE = 6;
	public const int LEVEL_UNLOCK = 7;
	public const int LEVEL_ENDLESS_PLAY_LV = 8;
	public const int LEVEL_ENDLESS_SURVIVEDAY = 9;
	public const int NEWBIE_STEP = 10;
	public const int DAILYBONUS_DAY = 11;
	public const int SHOP_HAMBURG = 12;
	public const int SHOP_HAMBURGUSEINLV = 13;
	public const int SHOP_HAMBURGUSEINENDLESS = 14;
	public const int SHOP_GEMBUYWEAPON = 15;
	public const int SHOP_LIMITEDTIME = 16;
	public const int SLOT_FREETIMES = 17;
	public const int SLOT_PLAYTIMES = 18;
	public const int SLOT_PLAYTIMES_USECOIN = 19;
	public const int PAYMOTIVATION_BUYGEMFROM = 20;
	// One event per weapon: WEAPON_0_UPGRADE + weapon id.
	public const int WEAPON_0_UPGRADE = 100;

	// Where the player was sent to the shop from, logged with PAYMOTIVATION_BUYGEMFROM.
	public const int BUYGEMFROM_BUYBULL = 1;
	public const int BUYGEMFROM_BUYHAMBURG = 2;
	public const int BUYGEMFROM_LIMITEDTIME = 3;
	public const int BUYGEMFROM_PLAYSLOT = 4;
	public const int BUYGEMFROM_UNLOCKLEVEL = 5;
	public const int BUYCOINFORM_PLAYSLOT_USECOIN = 6;

	public static int BUYGEMFROM = 0;

	public static void FlurryLogEvent(int eventId, int value)
	{
		Debug.Log("Platform.FlurryLogEvent " + eventId + " " + value);
	}

	// The store is not rebuilt: the purchase is not paid and nothing is credited.
	public static void Billing(int productId)
	{
		Debug.Log("Platform.Billing " + productId + ": no store, not paid");
	}

	// Ads: none are shown.
	public static void ShowFeatureView() { }
	public static void HideFeatureView() { }
	public static void ShowFullScreenSmall() { }
	public static void HideFullScreenSmall() { }
	public static void ShowFullScreenExitSmall() { }
	public static bool IsFullScreenSmallReady() { return false; }

	public static void ShowMoreGames()
	{
		Debug.Log("Platform.ShowMoreGames");
	}

	public static void Rating()
	{
		Debug.Log("Platform.Rating");
	}

	public static bool IsOnline()
	{
		return string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_OFFLINE"));
	}

	// The server clock: seconds since 1970-01-01 UTC.
	public static long GetOnlineTime()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	// No notifications are scheduled, so there are none to cancel.
	public static void cancleAllNotification() { }
}
