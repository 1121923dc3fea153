/*
 * Drives the end-of-round result panel. ShowH_BattleGift fills in the score, rewires the restart
 * and close buttons and calls JudgeGiftTypeByScore. That method picks a reward tier from
 * mGameData.CurrentScore, credits gems and props, and shows the tier graphic; the reward slots
 * follow once a scheduled call runs. The video button plays ads through UnityAdsAndAdmob, and a
 * successful view sets AwardCount to 2 and calls OnVedioChange, which credits the base reward
 * again and tweens the shown diamond figure to the doubled total. Awake must run before
 * ShowH_BattleGift, because it caches the video button parts that method positions and labels.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System;
public class UIH_BattleResult : BaseView
{
    /// <summary>
    /// ResultScore, restartButton and closeButton are looked up in ShowH_BattleGift, while
    /// ResultText and the three video fields are cached once in Awake.
    /// </summary>
    UnityEngine.UI.Text ResultScore;
    UnityEngine.UI.Text ResultText;
    UnityEngine.UI.Button restartButton;
    UnityEngine.UI.Button closeButton;
    UnityEngine.UI.Button VedioButton;
    UnityEngine.UI.Image vedioImage;
    UnityEngine.UI.Text vedioText;

    /// <summary>
    /// Reward amount labels indexed by slot, and ShowGiftItem toggles each label's parent object.
    /// The tiers use slots 0 to 4 for diamonds and slots 6, 7, 8 and 10 for props.
    /// </summary>
    public UnityEngine.UI.Text[] giftItems;
    /// <summary>
    /// Tier graphics, of which ShowResultGiftType leaves only the matching index active; index 5 is
    /// used for the no-reward case.
    /// </summary>
    public GameObject[] giftType;
    private H_BattleGift giftInfo;
    /// <summary>
    /// Reward multiplier: 1 normally and 2 after a completed video. OnVedioChange multiplies the
    /// displayed amounts by it.
    /// </summary>
    private int AwardCount;
    public GameObject loadingImage;
    /// <summary>
    /// True when JudgeGiftTypeByScore took the gift path because isAward was false. OnVedioChange
    /// recomputes rewards only while this is true.
    /// </summary>
    private bool isGift;
    /// <summary>
    /// Tier number set by OnVedioChange, one higher than the giftType index the same tier uses in
    /// JudgeGiftTypeByScore (a score of 15000 gives 5 here and 4 there), and 0 when only collected
    /// diamonds are paid.
    /// </summary>
    private int itemIndex;
    /// <summary>
    /// Target of the diamond tween: the base diamonds times AwardCount. For example, a tier reward
    /// of 30 plus 5 collected becomes 70 when doubled.
    /// </summary>
    private int diamondCount;
    public Sprite[] giftItemSprite;
   
    public UIH_BattleResult()
    {
    }
    public override void OnEnter()
    {
        base.OnEnter();
    }

    public override void OnExit()
    {
        base.OnExit();
    }
    /// <summary>
    /// Caches the video button parts and subscribes its click once per instance. AwardCount starts
    /// at 1, so a result without a video shows single amounts.
    /// </summary>
    void Awake()
    {
        ResultText = transform.Find("Result/Text").GetComponent<Text>();
        VedioButton = transform.Find("Result/TwoAwardButton").GetComponent<Button>();
        vedioImage = transform.Find("Result/TwoAwardButton/Image").GetComponent<Image>();
        vedioText = transform.Find("Result/TwoAwardButton/Text").GetComponent<Text>();
        AwardCount = 1;
        VedioButton.onClick.AddListener(OnVedioButtonClick);
    }

    private void OnVedioButtonClick()
    {
        // The flag is cleared just before it is tested, so the first test always passes. The
        // second test rereads the flag, so the reward video runs only if the extra video call
        // leaves it false.
        mGameData.isPlayVedio = false;
        if (mGameData.isPlayVedio == false)
        {
            // The first callback grants the doubled reward and greys the button so it cannot be
            // used again; the second callback resets AwardCount to 1. The 14 is passed through as
            // is.
            UnityAdsAndAdmob._ins.ShowExtraVedio(() =>
            {
                AwardCount = 2;
                OnVedioChange();
                loadingImage.SetActive(true);
                VedioButton.interactable = false;
                vedioImage.material.EnableKeyword("IMAGE_GREY_ON");
            }, ()=> {AwardCount = 1; }, 14);
        }
        if (mGameData.isPlayVedio == false)
        {
            UnityAdsAndAdmob._ins.ShowRewardVedio(((state) =>
            {
                // Only state 1 grants the doubled reward; any other state leaves AwardCount and
                // the button as they were.
                if (state == 1)
                {
                    AwardCount = 2;
                    OnVedioChange();
                    VedioButton.interactable = false;
                    vedioImage.material.EnableKeyword("IMAGE_GREY_ON");
                }
            }));
        }
    }
    /// <summary>
    /// Resets the score and battle flag and calls CloseCurrentPanel twice before reopening the
    /// battle UI. It then advances the map to the next level and redraws the preview, ball count
    /// and diamonds. AwardCount goes back to 1 so the next result starts undoubled.
    /// </summary>
    private void OnRestartButtonClick ()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        UnityAdsAndAdmob.GameAnalyticsRememberFor20("Treasure_Finsh", "Click_Restart");
        UnityAdsAndAdmob.ShowInterstitial();
        UnityAdsAndAdmob._ins.ShowExtraInterstitial(5, 12);
        PanelManager.instance.uIH_Battle.ReSetScore();
        mGameData.CurrentScore = 0;
        mGameData.gainScore = 0;
        AwardCount = 1;
        mGameData.OnBattle = false;
        GameController._instance.mapRoot.DesPreview();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.OpenUIH_Battle();
        PanelManager.instance.uIH_Battle.ShowH_BattleGift();
        GameController._instance.mapRoot.NextLevel();
        PanelManager.instance.uIH_Battle.ShowPreview();
        PanelManager.instance.uiMain.ShowH_Ball();
        GameController._instance.mapRoot.ShowDiamond();
        PanelManager.instance.uIH_Battle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);
        // The shot origin returns to (0, -4) and isUpPress is cleared, so the new level does not
        // inherit either from the finished one.
        mGameData.Origin = new Vector2(0f, -4f);
        GameController._instance.mapRoot.shootGun.isUpPress = false;
    }

    /// <summary>
    /// Hands off to the settlement panel with Judge(5) and flags it as reached from the result
    /// screen through isResult.
    /// </summary>
    private void OnCloseButtonClick ()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.OpenUISettlement();
        PanelManager.instance.uiSettlement.Judge(5);
        PanelManager.instance.uiSettlement.isResult = true;
    }

    /// <summary>
    /// Sets the settlement panel's isBack flag, resets the battle score, closes two panels and
    /// restarts the game at the level home. Unlike restart, it does not reset CurrentScore or
    /// AwardCount here.
    /// </summary>
    public void GoHome ()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        UnityAdsAndAdmob.GameAnalyticsRememberFor20("Treasure_Finsh", "Click_Close");
        UnityAdsAndAdmob._ins.ShowExtraInterstitial(5, 11);
        PanelManager.instance.uiSettlement.isBack = true;
        PanelManager.instance.uIH_Battle.ReSetScore();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.StartGame();
        GameController._instance.mapRoot.GoLevelHome();
    }

    /// <summary>
    /// Activates giftType[index] and deactivates all others; an index outside the array hides every
    /// one.
    /// </summary>
    private void ShowResultGiftType(int index)
    {
        for (int i = 0; i < giftType.Length; i++)
        {
            if (index != i)
            {
                giftType[i].SetActive(false);
            }
            else
            {
                giftType[i].SetActive(true);
            }
        }
    }
    /// <summary>
    /// Hides every tier graphic, then shows only the slots whose index equals one of the three
    /// arguments. The default 20 matches no slot while giftItems has 20 or fewer entries, so
    /// ShowGiftItem(20, 20, 20) hides all slots.
    /// </summary>
    private void ShowGiftItem(int slot1 = 20, int slot2 = 20, int slot3 = 20)
    {
        for (int i = 0; i < giftType.Length; i++)
        {
            giftType[i].SetActive(false);
        }
        for (int i = 0; i < giftItems.Length; i++)
        {
            if (i == slot1 || i == slot2 || i == slot3)
            {
                giftItems[i].transform.parent.gameObject.SetActive(true);
            }
            else
            {
                giftItems[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Resets currentPlusCount, shows the common ad and writes the score before any reward is
    /// decided. Listeners are removed before being added, so calling this every round does not
    /// stack handlers. Player data is saved last, after JudgeGiftTypeByScore has credited gems and
    /// props.
    /// </summary>
    public void ShowH_BattleGift()
    {
        mGameData.currentPlusCount = 0;
        UnityAdsAndAdmob.ShowCommon();
        ResultScore = transform.Find("Result/CurretScore").GetComponent<Text>();
        restartButton = transform.Find("Result/Button").GetComponent<Button>();
        closeButton = transform.Find("CloseButton").GetComponent<Button>();
        SoundManager.Instance.PlayWinAudio();
        mGameData.OnBattle = false;
        ResultScore.text = mGameData.CurrentScore.ToString();
        // The video icon sits further left for English text (x of -104 instead of -80).
        if (mGameData.language.Equals("EN"))
        {
            vedioImage.transform.localPosition = new Vector2(-104f, 4f);
        }
        else
        {
            vedioImage.transform.localPosition = new Vector2(-80f, 4f);
        }
        vedioText.text = mGameData.currentLanguageDic["H_VedioText"];
        JudgeGiftTypeByScore();
        restartButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();
        restartButton.onClick.AddListener(OnRestartButtonClick);
        closeButton.onClick.AddListener(OnCloseButtonClick);
        DataManager.SavePlayerDataNormal();
    }

    /// <summary>
    /// Chooses the reward from the score: 15000 or more is tier 5, 12000 tier 4, 8000 tier 3, 3000
    /// tier 2 and 800 tier 1. Below 800 only the map's collected diamonds are paid, or the empty
    /// graphic is shown. A score of 9000 takes GetGiftInfo(3) and credits rewardCount[0] plus the
    /// collected diamonds as gems and rewardCount[1] of prop rewardID[1]. It then shows
    /// giftType[2], followed by slots 2 and 8.
    /// </summary>
    private void JudgeGiftTypeByScore()
    {
        if (mGameData.isAward == false)
        {
            // The video button is enabled only when JudgeHasVedio reports a video; otherwise the
            // loading image shows and the button is greyed.
            UnityAdsAndAdmob._ins.JudgeHasVedio(() =>
            {
                loadingImage.SetActive(false);
                VedioButton.interactable = true;
                vedioImage.material.DisableKeyword("IMAGE_GREY_ON");
            }, () =>
            {
                loadingImage.SetActive(true);
                VedioButton.interactable = false;
                vedioImage.material.EnableKeyword("IMAGE_GREY_ON");
            });
            // Tier 1's score is the threshold for the timed award. Reaching it sets isAward, so
            // later results take the else branch while isAward stays true.
            giftInfo = DataManager.GetGiftInfo(1);
            isGift = true;
            if (mGameData.CurrentScore >= giftInfo.score)
            {
                mGameData.isAward = true;
                PanelManager.instance.uIH_Battle.ShowTimeText();
                PanelManager.instance.uIH_Battle.ShowOpenedGift();
                mGameData.OpenGiftTimeHour = System.DateTime.Now.Hour;
                mGameData.OpenGiftTimerMinute = System.DateTime.Now.Minute;
                mGameData.OpenGiftTimeDay = System.DateTime.Now.Day;
                // At 20:15 this gives remainHour 9 and remainMinute 44.
                mGameData.remainHour = 23 - System.DateTime.Now.Hour + 6;
                mGameData.remainMinute = 59 - System.DateTime.Now.Minute;
                PanelManager.instance.uiMain.ShowH_BallEffect();
            }
            // Tiers are checked from the highest down, so each score matches exactly one branch.
            // Gems and props are credited here once, at the base amount.
            if (mGameData.CurrentScore >= 15000)
            {
                giftInfo = DataManager.GetGiftInfo(5);
                mGameData.CurrentGems += giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
                DataManager.AddPropNum(giftInfo.rewardID[1], giftInfo.rewardCount[1]);
                DataManager.AddPropNum(giftInfo.rewardID[2], giftInfo.rewardCount[2]);
                ShowResultGiftType(4);
                // The tier graphic is shown first, and ShowGiftItem, which hides it, is scheduled
                // with 0.8f. The graphic therefore stays up until that scheduled call runs.
                GameController._instance.mLogicScheduler.Schedule(() =>
                {
                    ShowGiftItem(4,10,6);
                }, 0.8f, string.Empty);
                giftItems[4].text = (giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount).ToString();
                giftItems[10].text = giftInfo.rewardCount[1].ToString();
                giftItems[6].text = giftInfo.rewardCount[2].ToString();
            }
            else if (mGameData.CurrentScore >= 12000)
            {
                giftInfo = DataManager.GetGiftInfo(4);
                mGameData.CurrentGems += giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
                DataManager.AddPropNum(giftInfo.rewardID[1], giftInfo.rewardCount[1]);
                ShowResultGiftType(3); 
                GameController._instance.mLogicScheduler.Schedule(() =>
                {
                    ShowGiftItem(3,7,20);
                }, 0.8f, string.Empty);
                giftItems[3].text = (giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount).ToString();
                giftItems[7].text = giftInfo.rewardCount[1].ToString();
            }
            else if (mGameData.CurrentScore >= 8000)
            {
                giftInfo = DataManager.GetGiftInfo(3);
                mGameData.CurrentGems += giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
                DataManager.AddPropNum(giftInfo.rewardID[1], giftInfo.rewardCount[1]);
                ShowResultGiftType(2); 
                GameController._instance.mLogicScheduler.Schedule(() =>
                {
                    ShowGiftItem(2, 8);
                }, 0.8f, string.Empty);
                giftItems[2].text = (giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount).ToString();
                giftItems[8].text = giftInfo.rewardCount[1].ToString();
            }
            else if (mGameData.CurrentScore >= 3000)
            {
                giftInfo = DataManager.GetGiftInfo(2);
                ShowResultGiftType(1);
                GameController._instance.mLogicScheduler.Schedule(() =>
                {
                    ShowGiftItem(1);
                }, 0.8f, string.Empty);
                mGameData.CurrentGems += giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
                giftItems[1].text = (giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount).ToString();
            }
            else if (mGameData.CurrentScore >= 800)
            {
                giftInfo = DataManager.GetGiftInfo(1);
                ShowResultGiftType(0);
                GameController._instance.mLogicScheduler.Schedule(() =>
                {
                    ShowGiftItem(0);
                }, 0.8f, string.Empty);
                mGameData.CurrentGems += giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
                giftItems[0].text = (giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount).ToString();
            }
            else if (GameController._instance.mapRoot.diamondCount > 0)
            {
                mGameData.CurrentGems += GameController._instance.mapRoot.diamondCount;
                ShowGiftItem(0);
                giftItems[0].text = GameController._instance.mapRoot.diamondCount.ToString();
            }
            else
            {
                ShowGiftItem(20, 20, 20);
                ShowResultGiftType(5);
            }
        }
        else
        {
            // The award is already taken: the video button stays disabled, and OnVedioChange skips
            // its reward block because isGift is false.
            isGift = false;
            VedioButton.interactable = false;
            vedioImage.material.EnableKeyword("IMAGE_GREY_ON");
           
            if (GameController._instance.mapRoot.diamondCount > 0)
            {
                mGameData.CurrentGems += GameController._instance.mapRoot.diamondCount;
                ShowGiftItem(0);
                giftItems[0].text = GameController._instance.mapRoot.diamondCount.ToString();
            }
            else
            {
                ShowGiftItem(20, 20, 20);
                ShowResultGiftType(5);
            }
        }
        // The analytics event uses the same thresholds but is sent whether or not a gift was paid.
        if (mGameData.CurrentScore >= 15000)
        {
            Umeng.Analytics.Event("100ball_15000");
        }
        else if (mGameData.CurrentScore >= 12000)
        {
            Umeng.Analytics.Event("100ball_12000");
        }
        else if (mGameData.CurrentScore >= 8000)
        {
            Umeng.Analytics.Event("100ball_8000");
        }
        else if (mGameData.CurrentScore >= 3000)
        {
            Umeng.Analytics.Event("100ball_3000");
        }
        else if (mGameData.CurrentScore >= 800)
        {
            Umeng.Analytics.Event("100ball_800");
        }
        else
        {
            Umeng.Analytics.Event("100ball_0");
        }
    }

    /// <summary>
    /// Refreshes the result title from the current language table; call it after currentLanguageDic
    /// changes.
    /// </summary>
    public void ChangeLanguage()
    {
        ResultText.text = mGameData.currentLanguageDic["H_BallResult"];
    }

    /// <summary>
    /// Runs after a completed video with AwardCount already set to 2. It credits the tier's base
    /// gems and props a second time, so together with JudgeGiftTypeByScore's credit the stored
    /// total matches the doubled figure. The diamond label tweens from the base amount to
    /// diamondCount over 1.5 seconds, and the prop labels show rewardCount times AwardCount.
    /// </summary>
    public void OnVedioChange()
    {
        if (isGift == true)
        {
            if (mGameData.CurrentScore >= 15000)
            {
                giftInfo = DataManager.GetGiftInfo(5);
                itemIndex = 5;
                mGameData.CurrentGems += giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
                DataManager.AddPropNum(giftInfo.rewardID[1], giftInfo.rewardCount[1]);
                DataManager.AddPropNum(giftInfo.rewardID[2], giftInfo.rewardCount[2]);
                diamondCount = (giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount) * AwardCount;
                float shownValue = giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
                // shownValue is a local captured by both lambdas: the tween writes it and OnUpdate
                // reads it every frame. The label prints the float as it moves, so intermediate
                // frames can show fractions.
                DOTween.To(() => shownValue, x => shownValue = x, diamondCount, 1.5f).OnUpdate(() =>
                {
                    giftItems[4].text = shownValue.ToString();
                });
                giftItems[10].text = (giftInfo.rewardCount[1] * AwardCount).ToString();
                giftItems[6].text = (giftInfo.rewardCount[2] * AwardCount).ToString();
            }
            else if (mGameData.CurrentScore >= 12000)
            {
                itemIndex = 4;
                giftInfo = DataManager.GetGiftInfo(4);
                mGameData.CurrentGems += giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
                DataManager.AddPropNum(giftInfo.rewardID[1], giftInfo.rewardCount[1]);

                diamondCount = (giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount) * AwardCount;
                float shownValue = giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
                DOTween.To(() => shownValue, x => shownValue = x, diamondCount, 1.5f).OnUpdate(() =>
                {
                    giftItems[3].text = shownValue.ToString();
                });
                giftItems[7].text = (giftInfo.rewardCount[1] * AwardCount).ToString();
            }
            else if (mGameData.CurrentScore >= 8000)
            {
                itemIndex = 3;
                giftInfo = DataManager.GetGiftInfo(3);
                mGameData.CurrentGems += giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
                DataManager.AddPropNum(giftInfo.rewardID[1], giftInfo.rewardCount[1]);

                diamondCount = (giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount) * AwardCount;
                float shownValue = giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
                DOTween.To(() => shownValue, x => shownValue = x, diamondCount, 1.5f).OnUpdate(() =>
                {
                    giftItems[2].text = shownValue.ToString();
                });
                giftItems[8].text = (giftInfo.rewardCount[1] * AwardCount).ToString();
            }
            else if (mGameData.CurrentScore >= 3000)
            {
                itemIndex = 2;
                giftInfo = DataManager.GetGiftInfo(2);
                mGameData.CurrentGems += giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;

                diamondCount = (giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount) * AwardCount;
                float shownValue = giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
                DOTween.To(() => shownValue, x => shownValue = x, diamondCount, 1.5f).OnUpdate(() =>
                {
                    giftItems[1].text = shownValue.ToString();
                });
            }
            else if (mGameData.CurrentScore >= 800)
            {
                itemIndex = 1;
                giftInfo = DataManager.GetGiftInfo(1);
                mGameData.CurrentGems += giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;

                diamondCount = (giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount) * AwardCount;
                float shownValue = giftInfo.rewardCount[0] + GameController._instance.mapRoot.diamondCount;
                DOTween.To(() => shownValue, x => shownValue = x, diamondCount, 1.5f).OnUpdate(() =>
                {
                    giftItems[0].text = shownValue.ToString();
                });
            }
            else if (GameController._instance.mapRoot.diamondCount > 0)
            {
                itemIndex = 0;
                mGameData.CurrentGems += GameController._instance.mapRoot.diamondCount;

                diamondCount = GameController._instance.mapRoot.diamondCount * AwardCount;
                float shownValue = GameController._instance.mapRoot.diamondCount;
                DOTween.To(() => shownValue, x => shownValue = x, diamondCount, 1.5f).OnUpdate(() =>
                {
                    giftItems[0].text = shownValue.ToString();
                });
            }
        }
        // Called with itemIndex even when isGift is false, in which case itemIndex keeps whatever
        // value it last had.
        ShowVedioResult(itemIndex);
    }

    public void ShowVedioResult(int index)
    {
    }
}
