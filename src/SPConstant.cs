/*
 * Holds global game settings and builds cross-promotion links from PlayerPrefs. appNameCustom
 * picks the first listed app that VelroRoAPI reports as not installed, and both getAppLink and
 * isUseCustomAds depend on it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class SPConstant
{
	public static bool WHELL_CLOCK = true;
	public static bool DEBUG = false;
	public static string IMG_POKER;
	public static float BotThingkingTime = 0.6f;
	public static int Version = 1;
	public static string URL_CONFIG = "http://config.example/joker/xamoffline/config/";

	//Test mode
	public static bool useFixCards = false;
	public static List<SimpleCard> cardList1 = new List<SimpleCard>();
	public static List<SimpleCard> cardList2 = new List<SimpleCard>();
	public static List<SimpleCard> cardList3 = new List<SimpleCard>();
	public static List<SimpleCard> cardList4 = new List<SimpleCard>();

	public static bool RESUME = false;
    public static bool isAdsTop = true;

    public static Vector3 GRID_SCALE_1 = new Vector3(1.0f, 1.0f, 1.0f);
    public static Vector3 GRID_SCALE_2 = new Vector3(2.1f, 2.1f, 1.0f);

    public static Vector3 PLAYER_GRID_SCALE = new Vector3(1.6f, 1.7f, 1.0f);
	public static Vector3 PLAYER_GRID_SCALE_3x4 = new Vector3(1.5f, 1.5f, 1.0f);

    public static Vector3 AppBannerTopPos = new Vector3(0, 250, 0);
    public static Vector3 AppBannerBottomPos = new Vector3(0, -250, 0);

	public static string getReferrer() {
		// Any stored extra follows an ampersand; with CP_NAME "tlmn" and referrer "x=1" the result
		// is "referrer=cp=tlmn&x=1".
		string extra = PlayerPrefs.GetString("referrer");
		if(string.IsNullOrEmpty(extra))
			return "referrer=" + SPConstant.getCP();
		else
			return "referrer=" + SPConstant.getCP() + "&" + extra.Trim();
	}

	public static string getCP() {
		// Falls back to "tlmn" when no CP_NAME is stored, and trims whitespace.
		return "cp=" + PlayerPrefs.GetString("CP_NAME", "tlmn").Trim();
	} 

	public static bool isUseCustomAds() {
		// The stored flag must equal "true" exactly after trimming, and an uninstalled app must
		// exist.
		return PlayerPrefs.GetString("CUSTOM_ADS", "false").Trim().Equals("true") && SPConstant.appNameCustom()!=null;
	}

	public static string getAppLink() {
		string appname = SPConstant.appNameCustom();
		// Null when there is no candidate app; otherwise a Play Store details URL with the
		// referrer query appended.
		return appname == null ? null : "https://play.google.com/store/apps/details?id=" + SPConstant.appNameCustom() + "&" + SPConstant.getReferrer();
	}

	public static string appNameCustom() {
		string data = PlayerPrefs.GetString("APP_ADS_LIST");
		if (string.IsNullOrEmpty(data))
			return null;

		// Splitting on single spaces turns repeated spaces into empty entries, which the loop
		// skips.
		string[] list = data.Trim().Split(new char[]{' '});
		foreach (string app in list)
		{
			if (!string.IsNullOrEmpty(app)){
				if (!VelroRoAPI.isAppInstalled(app.Trim()))
                    return app;
				else
                    Debug.Log("-----installed: "+app);
			}
		}
		// Reached when every entry is blank or reported as installed.
		return null;
	}
}
