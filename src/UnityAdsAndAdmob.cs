/*
 * Wraps the Unity Ads calls, the ad-removal purchase and the subscription purchases behind static
 * helpers, reached through the _ins instance set in Awake. Two PlayerPrefs keys gate interstitials
 * and banners: ads show only while both keys are unset, and NoADSSeting writes both and hides the
 * banner. Rewarded videos report through callbacks. Update refreshes HasVedio each frame when no
 * ad is showing. The analytics helpers send category_action events to Umeng.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UnityAdsAndAdmob : MonoBehaviour
{
    public static UnityAdsAndAdmob _ins;
    public static bool isNoADS = true;
    public static bool isADSShow = true;
    public bool hasVedioPlay;
    public int hasBanner;
    public int HasVedio;
    public InitAdvertiseSize _advertisementsSize = new InitAdvertiseSize();
    private bool isExtraVedioShow;
    private static bool isInterstitialShow;

    void Awake()
    {
        _ins = this;
        // A key that was never set reads back empty, so ads stay on until NoADSSeting stores "1"
        // under both keys.
        isNoADS = PlayerPrefs.GetString("NoADS") == string.Empty;
        isADSShow = PlayerPrefs.GetString("IsNOADS") == string.Empty;
        hasBanner = isADSShow ? 1 : 0;
    }

    void Update()
    {
        // This flag is cleared every frame, so ShowVideoAd can start at most one interstitial per
        // frame.
        isInterstitialShow = false;
        if (!Advertisement.isShowing)
        {
            hasVedioPlay = false;
            HasVedio = Advertisement.IsReady("rewardedVideo") ? 1 : 0;
        }
    }

    public void JudgeHasVedio(Action ready, Action notReady)
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ready();
        }
        else
        {
            notReady();
        }
    }

    /// <summary>
    /// The placement number is used as the placement id, so 3 shows "3". isExtraVedioShow stays set
    /// until the result arrives, and ShowRewardVedio answers 0 meanwhile. onFail may be null, but
    /// onSuccess must not be.
    /// </summary>
    public void ShowExtraVedio(Action onSuccess, Action onFail, int placement)
    {
        hasVedioPlay = true;
        HasVedio = 0;
        isExtraVedioShow = true;
        Advertisement.Show(placement.ToString(), (ShowResult result) =>
        {
            isExtraVedioShow = false;
            if (result == ShowResult.Finished)
            {
                onSuccess();
            }
            else if (onFail != null)
            {
                onFail();
            }
        });
    }

    public void ShowRewardVedio(Action<int> onResult)
    {
        // Another video is still running, so the caller gets 0 at once and nothing is shown.
        if (isExtraVedioShow)
        {
            onResult(0);
            return;
        }
        hasVedioPlay = true;
        HasVedio = 0;
        Advertisement.Show("rewardedVideo", (ShowResult result) =>
        {
            // Only a finished view gives 1; a skipped or failed view gives 0.
            onResult(result == ShowResult.Finished ? 1 : 0);
        });
    }

    public void ShowExtraInterstitial(int chance, int placement)
    {
        // Shows an interstitial for the numbered placement only when RangeInt returns 1. chance is
        // passed on divided by 10, so 50 becomes 5.
        if (GameController._instance.RangeInt(0, 10, chance / 10f) == 1)
        {
            ShowVideoAd(placement.ToString());
        }
    }

    public static void ShowInterstitial()
    {
        ShowVideoAd("video");
    }

    public static void ShowCommon()
    {
        ShowVideoAd("video");
    }

    private static void ShowVideoAd(string placementId)
    {
        // Skipped once a purchase has turned off either flag, or when an interstitial has already
        // started this frame.
        if (!isADSShow || !isNoADS || isInterstitialShow)
        {
            return;
        }
        isInterstitialShow = true;
        Advertisement.Show(placementId);
    }

    public static void ShowBanner()
    {
        if (isADSShow && isNoADS)
        {
            Advertisement.Banner.Show("banner");
        }
    }

    public void ShowExtraBanner(int pos)
    {
        if (isADSShow && isNoADS)
        {
            Advertisement.Banner.Show("banner_" + pos);
        }
    }

    public static void CloseBanner()
    {
        Advertisement.Banner.Hide();
    }

    public static void NoADSSeting()
    {
        isNoADS = false;
        isADSShow = false;
        PlayerPrefs.SetString("NoADS", "1");
        PlayerPrefs.SetString("IsNOADS", "1");
        _ins.hasBanner = 0;
        CloseBanner();
    }

    /// <summary>
    /// Buys product 9. Only state 1 removes ads and disables the given buttons; any other state
    /// changes nothing.
    /// </summary>
    public static void NoAdsForPanel(Button[] buttons)
    {
        GameController._instance.purchaser.DoIapPurchase(9, (int state) =>
        {
            if (state == 1)
            {
                NoADSSeting();
                for (int i = 0; i < buttons.Length; i++)
                {
                    buttons[i].interactable = false;
                }
            }
        });
    }

    public static void PurchaseSubscription(int id)
    {
        GameController._instance.purchaser.DoIapPurchase(id, (int state) =>
        {
            if (state == 1)
            {
                // Id 10 picks "scription", 11 picks "scription02", and any other successful id
                // picks "scription03".
                mGameData.Paragraph = id == 10 ? "scription" : id == 11 ? "scription02" : "scription03";
                UIMain uiMain = PanelManager.instance.uiMain;
                uiMain._uiMemberParaph.UdaptePanel();
                uiMain.isFirst = true;
                uiMain.GainParaphTime(uiMain.ShowMemberPanel);
                DataManager.SavePlayerDataNormal();
            }
        });
    }

    public static void DiscoverSuscription()
    {
        mGameData.Paragraph = string.Empty;
        mGameData.hasReward = false;
        PanelManager.instance.uiMain._uiMemberParaph.UdaptePanel();
        DataManager.SavePlayerDataNormal();
    }

    public static void GameAnalyticsRememberFor9(string category, string action)
    {
        Umeng.Analytics.Event(category + "_" + action);
    }

    public static void GameAnalyticsRememberFor20(string category, string action)
    {
        Umeng.Analytics.Event(category + "_" + action);
    }

    public static void GameAnalyticsRememberForExtra(string category, string action)
    {
        Umeng.Analytics.Event(category + "_" + action);
    }

    public static void GameAnalyticsRememberForVedio(string placement)
    {
        Umeng.Analytics.Event(placement);
    }
}
