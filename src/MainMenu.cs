/*
 * Reads a remote config of KEY=value lines into PlayerPrefs and SPConstant, and answers the game's
 * settings from PlayerPrefs with built-in defaults. paserData should run before the getters and
 * before the first getBannerView, since those read the stored values. The banner is created once,
 * and its unit ID and top or bottom position are fixed when it is created. actionUtils counts wins
 * and shows a loaded interstitial when a round ends.
 */
using System.Globalization;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// The menu scene's shared settings: the remote config, kept in PlayerPrefs, and the ads.
/// </summary>
public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Created lazily on first use and reused after that, so later changes to BANNER_ID or ADS_TOP
    /// do not move or replace it.
    /// </summary>
    private static BannerView bannerView;
    public static InterstitialAd interstitial;

    /// <summary>
    /// Reads "KEY=value" lines. Each is stored in PlayerPrefs under its key, and the keys of
    /// SPConstant's test and ad settings set those too. Lines without a key are skipped.
    /// </summary>
    public static void paserData(string data)
    {
        // Lines split on '\n'; a trailing '\r' is removed because the key and value are both
        // trimmed.
        foreach (string line in data.Split('\n'))
        {
            int index = line.IndexOf('=');
            // Skips lines with no '=' (index -1) and lines that begin with '=' (index 0), such as
            // "=x".
            if (index < 1)
            {
                continue;
            }
            string key = line.Substring(0, index).Trim();
            // Everything after the first '=' is the value, so "A=b=c" stores "b=c".
            string value = line.Substring(index + 1).Trim();
            // Every key is stored, including keys the switch ignores, which the getters below
            // read.
            PlayerPrefs.SetString(key, value);
            switch (key)
            {
                // The comparison is exact, so "True" or "yes" gives false.
                case "DEBUG": SPConstant.DEBUG = value.Equals("true"); break;
                case "FIX_CARDS": SPConstant.useFixCards = value.Equals("true"); break;
                case "CARD_LIST_1": SPConstant.cardList1 = SimpleCard.parser(value); break;
                case "CARD_LIST_2": SPConstant.cardList2 = SimpleCard.parser(value); break;
                case "CARD_LIST_3": SPConstant.cardList3 = SimpleCard.parser(value); break;
                case "CARD_LIST_4": SPConstant.cardList4 = SimpleCard.parser(value); break;
                case "IMG_POKER": SPConstant.IMG_POKER = value; break;
                case "ADS_TOP": SPConstant.isAdsTop = value.Equals("true"); break;
                // A value that is not a number throws here and ends the loop; lines before it are
                // already stored, and lines after it are never read.
                case "BOT_THINKING_TIME": SPConstant.BotThingkingTime = float.Parse(value, CultureInfo.InvariantCulture); break;
            }
        }
    }

    public static bool isUseGetCardFromServer()
    {
        // Each flag is true only for the exact text "true" after trimming; a missing key falls
        // back to the default shown.
        return PlayerPrefs.GetString("GET_CARD_FROM_SERVER", "false").Trim().Equals("true");
    }

    public static bool isDealCardNormal()
    {
        return PlayerPrefs.GetString("DEAL_CARD_NORMAL", "true").Trim().Equals("true");
    }

    public static float timeGameOver()
    {
        return float.Parse(PlayerPrefs.GetString("TIME_GAME_OVER", "2"), CultureInfo.InvariantCulture);
    }

    public static bool isUseFakeCard()
    {
        return PlayerPrefs.GetString("USE_FAKE_CARD", "false").Trim().Equals("true");
    }

    public static int totalLoseToFake()
    {
        // int.Parse throws on a stored value that is not an integer.
        return int.Parse(PlayerPrefs.GetString("TOTAL_LOSE_TO_FAKE", "3"));
    }

    public static BannerView getBannerView()
    {
        if (bannerView == null)
        {
            bannerView = new BannerView(PlayerPrefs.GetString("BANNER_ID"), AdSize.Banner, SPConstant.isAdsTop ? AdPosition.Top : AdPosition.Bottom);
        }
        return bannerView;
    }

    public static AdRequest getAdRequest()
    {
        return new AdRequest();
    }

    public static void showBannerAd()
    {
        getBannerView().Show();
    }

    public static void loadInterAds()
    {
        // Each call replaces the previous interstitial with a new one that starts loading.
        interstitial = new InterstitialAd(PlayerPrefs.GetString("INTER_ID"));
        interstitial.LoadAd(getAdRequest());
    }

    /// <summary>
    /// Logs what the player did; a win is counted, and a round's end shows a loaded interstitial.
    /// </summary>
    public static void actionUtils(string action)
    {
        Debug.Log("action: " + action);
        if (action == "win")
        {
            CacheUtils.plusTotalWon();
        }
        else if (action == "over" && interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public static string getDeviceType()
    {
        return SystemInfo.deviceModel;
    }
}
