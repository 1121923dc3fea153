/*
 * Runs the end-of-round screens of the ball battle: the timed revive offer, the success and fail
 * panels, the star reveal with its star-progress bar, and one shared confirm dialog. A loss opens
 * ShowRebornPanel, which starts a 10-second countdown that Update runs; a timeout or a reject
 * leads to ShowFailPlane. A win calls ShowSuccessPlane, which grades the score with JudgeStar and
 * then starts the GameResult coroutine; the coroutine reveals the stars and raises the star total
 * through UpdaetSilder. Panel buttons call Judge with an action code, which is stored in the
 * static currentDown and read back by OnSureButtonClick to restart, go home or go to the next
 * level. Rewarded-video buttons grant 5 extra balls, and all game state is shared through
 * mGameData and the GameController and PanelManager singletons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 过关 页面
/// </summary>
public class UISettlement : BaseView {
    /// <summary>
    /// Countdown ring on the continue button. Its fillAmount also switches the revive countdown on
    /// and off: Update only counts down while the fill is above zero.
    /// </summary>
    private Image remainImage;
    /// <summary>
    /// Icon passed to the award tip when a video grants the 5 extra balls.
    /// </summary>
    public Sprite addBallImage;
    /// <summary>
    /// Icon shown in the award tip for the 50 and 100 gem star milestones in UpdaetSilder.
    /// </summary>
    public Sprite diamond;
    /// <summary>
    /// Result stars revealed in order by GameResult. Indexes 0 to 2 are used, so the array needs at
    /// least three entries.
    /// </summary>
    public GameObject[] star;
    /// <summary>
    /// Set true only when GameResult finishes revealing stars. The success panel's next-level and
    /// close-to-home actions are ignored until then, and ShowSuccessPlane clears it.
    /// </summary>
    public bool _StarSetEnd = false;
    private GameObject rebornObj;
    private Button sureButton;
    private Button cancelButton;
    private Button backMainButton;
    private Button backDialogToMainButton;
    private Button againButton;
    private Button closeButton;
    private Button continueButton;
    private Button rejectButton;
    public Image failChildImage;
    public Image successChildImage;
    private Button failVedioButton;
    private Button successVedioButton;
    public Button _failVedioButton
    {
        get { return failVedioButton; }
    }
    public Button _successVedioButton
    {
        get { return successVedioButton; }
    }
    private Text titleText;

    /// <summary>
    /// Holds the raw level string fetched in EnterNextLevel until the level is built from it.
    /// </summary>
    private string str = string.Empty;

    private TextMesh squareText;
    private Text successlevelTitle;
    private Text faillevelTitle;

    /// <summary>
    /// Localized labels refreshed by ChangeLanguage. Indexes up to 7 are written, so it needs at
    /// least eight entries.
    /// </summary>
    public Text[] needChangeLanguage;

    private GameObject dialog;
    private GameObject successPanel;
    private GameObject failPanel;

    private bool isSuccess;
    /// <summary>
    /// Set by GoHome when the player leaves for the level home.
    /// </summary>
    public bool isBack = false;
    private Button NOADSButton;
    private GameObject starController;
    private Slider starSlider;
    private Image star1;
    private Image star2;

    private Text totalStar;
    /// <summary>
    /// Copy of the ad manager's advertisement size, read again each time a result panel opens or
    /// the dialog is cancelled.
    /// </summary>
    InitAdvertiseSize size;

    public Image rebornImage;
    public GameObject successLoading;
    public GameObject failLoading;
    /// <summary>
    /// True after ShowSuccessPlane and false after ShowFailPlane. It picks the analytics labels and
    /// the level a video's ball reward is given for.
    /// </summary>
    private bool gameResult = false;

    /// <summary>
    /// Pending dialog action, set by Judge and read by OnSureButtonClick and OnCancelButtonClick: 1
    /// restart, 2 home from the fail panel, 3 next level, 4 home from the success panel, 5 home
    /// from the H_Battle result. It is static, so every instance shares one value.
    /// </summary>
    static int currentDown;
    /// <summary>
    /// True when the dialog was opened from a result panel. It changes which interstitial the home
    /// action shows and makes cancel only hide the dialog. OnExit clears it.
    /// </summary>
    public bool isResult;

    public override void OnEnter()
    {
        base.OnEnter();

        // The no-ads button stays usable only when both ad flags are true; otherwise it is
        // disabled each time the view is entered.
        if (!UnityAdsAndAdmob.isNoADS || !UnityAdsAndAdmob.isADSShow)
        {
            if(NOADSButton!=null)
            NOADSButton.interactable = false;
        }     
    }
    public override void OnExit()
    {
        base.OnExit();

        // Hiding both panels on exit means the next entry starts with no result showing.
        HideFail();
        HideSuccess();
        isResult = false;
    }


    private void Awake()
    {
        // Each lookup below uses a fixed child path. If a child is renamed or missing, Find
        // returns null and the GetComponent call throws, so the hierarchy must match these paths.
        sureButton = transform.Find("dialog/BG/Sure").GetComponent<Button>();
        cancelButton = transform.Find("dialog/BG/Cancel").GetComponent<Button>();
        dialog = transform.Find("dialog").gameObject;
        failPanel = transform.Find("FailPlane").gameObject;
        closeButton = transform.Find("SuccessPlane/Home").GetComponent<Button>();
        rebornObj = transform.Find("Reborn").gameObject;
        continueButton = rebornObj.transform.Find("BG/ContinueButton").GetComponent<Button>();
        rejectButton = rebornObj.transform.Find("BG/RejectButton").GetComponent<Button>();
        failVedioButton = failPanel.transform.Find("ViedioPBall").GetComponent<Button>();
        successVedioButton = transform.Find("SuccessPlane/ViedioPBall").GetComponent<Button>();
        NOADSButton = transform.Find("NOADSButton").GetComponent<Button>();
        remainImage =continueButton.transform.Find("Remain").GetComponent<Image>();
        successPanel = transform.Find("SuccessPlane").gameObject;
        backMainButton = transform.Find("SuccessPlane/NextLevel").GetComponent<Button>();
        successlevelTitle = transform.Find("SuccessPlane/LevelTitle").GetComponent<Text>();
        starController = transform.Find("StarController").gameObject;
        starSlider = starController.transform.Find("Slider").GetComponent<Slider>();
        star1 = starSlider.transform.Find("Background/Image1").GetComponent<Image>();
        star2 = starSlider.transform.Find("Background/Image2").GetComponent<Image>();
        totalStar = starController.transform.Find("StarBG/TotalStar").GetComponent<Text>();
        backDialogToMainButton = transform.Find("FailPlane/Home").GetComponent<Button>();
        againButton = transform.Find("FailPlane/ReStart").GetComponent<Button>();
        faillevelTitle = transform.Find("FailPlane/LevelTitle").GetComponent<Text>();
        titleText = transform.Find("dialog/BG/Title").GetComponent<Text>();

        // These listeners are added once. The next-level, fail-home and restart buttons are
        // instead rewired every time their panel is shown.
        sureButton.onClick.AddListener(OnSureButtonClick);
        cancelButton.onClick.AddListener(OnCancelButtonClick);
        closeButton.onClick.AddListener(OnCloseButtonClick);
        continueButton.onClick.AddListener(OnContinueButtonClick);
        rejectButton.onClick.AddListener(OnRejectButtonClick);
        // Both result panels share one video handler, which uses gameResult to tell them apart.
        failVedioButton.onClick.AddListener(OnVedioButtonClick);
        successVedioButton.onClick.AddListener(OnVedioButtonClick);
        NOADSButton.onClick.AddListener(OnNOADSButtonClick);
        // Starting at zero keeps the revive countdown in Update idle until ShowRebornPanel fills
        // the ring.
        remainImage.fillAmount = 0;
    }
    void Start()
    {
         // Same ad-flag check as OnEnter, applied once at startup.
         if (!UnityAdsAndAdmob.isADSShow || !UnityAdsAndAdmob.isNoADS)
             NOADSButton.interactable = false;

    }

    private void OnNOADSButtonClick()
    {
        // The analytics label records whether the no-ads offer was taken after a win or a loss.
        if (gameResult)
            UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Gaming_RemoveADS", "Finsh");
        else
            UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Gaming_RemoveADS", "Lose");
        // The button is handed to the ad manager as an array of one.
        Button[] buttons = { NOADSButton };
        UnityAdsAndAdmob.NoAdsForPanel(buttons);
    }

    private void OnVedioButtonClick()
    {
        // Each video route, when it completes, adds 5 to currentPlusCount. ShowFailPlane reads
        // that count to keep the fail video button disabled for the rest of the round.
        mGameData.isPlayVedio = false;
        if (gameResult)
            UnityAdsAndAdmob.GameAnalyticsRememberForVedio("Gaming_Finsh_Add5Ball");
        else
            UnityAdsAndAdmob.GameAnalyticsRememberForVedio("Gaming_Lose_Add5Ball");
        if (!mGameData.isPlayVedio)
        {
            // The loading indicator and greyed buttons are set before the ad plays, so neither
            // panel's video button can be pressed again while it runs.
            if (gameResult)
                successLoading.SetActive(true);
            else
                failLoading.SetActive(true);
            successVedioButton.interactable = false;
            successChildImage.material.EnableKeyword("IMAGE_GREY_ON");
            failChildImage.material.EnableKeyword("IMAGE_GREY_ON");
            failVedioButton.interactable = false;
            UnityAdsAndAdmob._ins.ShowExtraVedio(() =>
            {
                mGameData.isPlayAdForSettlement = true;
                // Five extra balls are granted. A win credits them to the next level (currentLevel
                // + 1), a loss to the current level.
                mGameData.currentPlusCount += 5;
                if (gameResult)
                {
                    successLoading.SetActive(true);
                    mGameData.awardLevel = mGameData.currentLevel + 1;

                }
                else
                {
                    failLoading.SetActive(true);
                    mGameData.awardLevel = mGameData.currentLevel;
                }
                for (int i = 0; i < PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems.Count; i++)
                {
                    if (mGameData.currentLevel == PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i]._LevelID)
                    {
                        if (PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i].starCount > 0)
                        {
                            mGameData.awardBallLevel = mGameData.currentLevel + 1;

                        }
                    }
                    else
                    {
                        mGameData.awardBallLevel = mGameData.currentLevel;
                    }
                }
                Sprite[] sprites = { addBallImage };
                int[] values = { 5 };
                // Opens the award tip with one sprite and a count of 5; the two arrays are paired
                // by index.
                GameController._instance.OpenUIAwardTip(1, sprites, values);
                // After the tip opens, the ball award level is set back to the current level and
                // the pending ball award count is cleared.
                mGameData.awardBallLevel = mGameData.currentLevel;
                mGameData.awardBallCount = 0;

            }, null, 17);
        }
        if (!mGameData.isPlayVedio)
        {
            UnityAdsAndAdmob._ins.ShowRewardVedio((state) =>
            {
                // Only state 1 counts as a completed reward. Any other state leaves the data and
                // buttons unchanged.
                if (state == 1)
                {
                    mGameData.isPlayAdForSettlement = true;
                    mGameData.currentPlusCount += 5;
                    if (gameResult)
                    {
                        mGameData.awardLevel = mGameData.currentLevel + 1;
                    }
                    else
                    {
                        mGameData.awardLevel = mGameData.currentLevel;
                    }
                    // On this route the video buttons are greyed only after a completed reward,
                    // not before the ad.
                    successVedioButton.interactable = false;
                    successChildImage.material.EnableKeyword("IMAGE_GREY_ON");
                    failChildImage.material.EnableKeyword("IMAGE_GREY_ON");
                    failVedioButton.interactable = false;

                    for (int i = 0; i < PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems.Count; i++)
                    {
                        if (mGameData.currentLevel == PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i]._LevelID)
                        {
                            if (PanelManager.instance.uiMain._LevelSelectPanel._AllLevelItems[i].starCount > 0)
                            {
                                mGameData.awardBallLevel = mGameData.currentLevel + 1;

                            }
                        }
                        else
                        {
                            mGameData.awardBallLevel = mGameData.currentLevel;
                        }
                    }
                    Sprite[] sprites = { addBallImage };
                    int[] values = { 5 };
                    GameController._instance.OpenUIAwardTip(1, sprites, values);
                    mGameData.awardBallLevel = mGameData.currentLevel;
                    mGameData.awardBallCount = 0;
                }
            });
        }
    }

    private void OnSureButtonClick()
    {
        // Time scale is reset first, so whichever action follows runs with normal time flow.
        Time.timeScale = 1;
        if (currentDown == 1)
        {
            // Code 1 restarts the current level: the score is cleared, the map objects are reset,
            // and the battle UI for the current game mode is reopened.
            mGameData.CurrentScore = 0;
            mGameData.gainScore = 0;
            UnityAdsAndAdmob._ins.ShowExtraInterstitial(8, 4);
            GameController._instance.mapRoot.ResetMapObj();
            if (mGameData.mGameModel == GameModel.LevelBattle)
            {
                // Two CloseCurrentPanel calls pop the top two panels before the battle UI reopens;
                // GoHome and SuccessBackHome use the same pair.
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.pm.CloseCurrentPanel();
                // ShowSquare restores the current level's blocks in place instead of reloading the
                // level data.
                ShowSquare();
                GameController._instance.OpenUIBattle();

                PanelManager.instance.uiBattle.ShowPreview();
                PanelManager.instance.uiBattle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);
                GameController._instance.mapRoot.HideAnim();
                PanelManager.instance.uiBattle.ReSetScore();
                PanelManager.instance.uiBattle.ReStarScroll();

                GameController._instance.mapRoot.ShowDiamond();
            }
            else if (mGameData.mGameModel == GameModel.H_Battle)
            {
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.mapRoot.GoLevelHome();
                GameController._instance.OpenUIH_Battle();
                PanelManager.instance.uIH_Battle.ShowPreview();
                PanelManager.instance.uIH_Battle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);
                PanelManager.instance.uIH_Battle.ReSetScore();
                PanelManager.instance.uIH_Battle.ShowH_BattleGift();
                PanelManager.instance.uiMain.ShowH_Ball();
                GameController._instance.mapRoot.ShowDiamond();

            }
            else if (mGameData.mGameModel == GameModel.C_Battle)
            {
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.OpenUILoopBattle();
                GameController._instance.mapRoot.GoLevelHome();
                PanelManager.instance.uILoopBattle.ShowPreview();
                PanelManager.instance.uILoopBattle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);
                PanelManager.instance.uILoopBattle.ReSetScore();
                PanelManager.instance.uILoopBattle.ReStarScroll();
                GameController._instance.mapRoot.initLoopModel();
            }
            // The shot origin and the gun's pressed state are reset for every mode, after the mode
            // branch.
            mGameData.Origin = new Vector2(0, -4);
            GameController._instance.mapRoot.shootGun.isUpPress = false;

            // ReGame
            Umeng.Analytics.Event("Replay_" + mGameData.currentLevel.ToString());
        }
        else if (currentDown == 2)
        {
            SoundManager.Instance.PlaySoundAudio("Click");
            // isResult picks a different interstitial call for a home request made from a result
            // panel than for one made elsewhere.
            if (isResult)
                UnityAdsAndAdmob._ins.ShowExtraInterstitial(5, 2);
            else
                UnityAdsAndAdmob._ins.ShowExtraInterstitial(8, 3);
            GoHome();
        }
        else if (currentDown == 3)
        {
            // Codes 3, 4 and 5 hand off to the next-level, success-home and H_Battle-result home
            // routines.
            EnterNextLevel();
        }
        else if (currentDown == 4)
        {
            SuccessBackHome();
        }
        else if (currentDown == 5)
        {
            PanelManager.instance.uIH_BattleResult.GoHome();
        }

    }

    private void GoHome()
    {
        isBack = true;
        UnityAdsAndAdmob.ShowInterstitial();
        // Only LevelBattle also removes the battle UI before resetting its score; the other two
        // modes only reset the score.
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.Remove();
            PanelManager.instance.uiBattle.ReSetScore();
        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            PanelManager.instance.uIH_Battle.ReSetScore();
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            PanelManager.instance.uILoopBattle.ReSetScore();
        }

        // Closes the top two panels, then StartGame and GoLevelHome return to the level home.
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.StartGame();
        GameController._instance.mapRoot.GoLevelHome();
    }

    void BackMainButton()
    {
        // Called by the success panel's next-level listener, which only runs once the stars are
        // settled.
        EnterNextLevel();
    }

    public void EnterNextLevel()
    {
        UnityAdsAndAdmob.GameAnalyticsRememberFor9("Gaming_LevelFinsh", "Click_Next");
        UnityAdsAndAdmob._ins.ShowExtraInterstitial(5, 6);
        // Revive state is reset, so the new level starts with one revive and the player alive.
        GameController._instance.mapRoot.CountReborn = 1;
        GameController._instance.mapRoot._IsDie = false;
        UnityAdsAndAdmob.ShowInterstitial();

        PanelManager.instance.uiBattle.Remove();
        GameController._instance.pm.CloseSomePanel();
        PanelManager.instance.uiBattle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);
        GameController._instance.OpenUIBattle();
        PanelManager.instance.uiBattle.ReStarScroll();
        // The score and star result are cleared before the level counter advances.
        mGameData.gainScore = 0;
        mGameData.CurrentScore = 0;
        mGameData.successStars = 0;
        mGameData.gainScore = 0;
        // Level keys are "level" plus the new number, so after finishing level 4 both lookups
        // below use "level5".
        mGameData.currentLevel++;

        // 方块模式下 获取关卡数据

        str = GameController._instance.mapRoot.levelBuilder.GetLevelData("level" + mGameData.currentLevel);
        GameController._instance.mapRoot.NextLevel();
        GameController._instance.mapRoot.DesPreview();
        string battleTreasureStr = GameController._instance.mapRoot.levelBuilder.GetBattleData("level" + mGameData.currentLevel);
        // The battle data is parsed as a JSON object that supplies the three star thresholds and
        // the ball count.
        SimpleJson.JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject(battleTreasureStr) as SimpleJson.JsonObject;
        // If any star threshold is empty, an error is logged and the method returns here. By then
        // currentLevel has already been incremented, but the new level has not been built and its
        // gun has not been set up.
        if (jsonObject.GetString("OneStart").Equals(string.Empty) ||
            jsonObject.GetString("TwoStart").Equals(string.Empty) ||
            jsonObject.GetString("ThreeStart").Equals(string.Empty))
        {
            Debug.LogError("关卡编辑器没有 记录星级信息");
            return;
        }
        // int.Parse throws FormatException on non-numeric text, so each threshold must be a plain
        // integer.
        mGameData.oneStar = int.Parse(jsonObject.GetString("OneStart"));
        mGameData.twoStar = int.Parse(jsonObject.GetString("TwoStart"));
        mGameData.threeStar = int.Parse(jsonObject.GetString("ThreeStart"));

        // A missing or empty BallNumb falls back to 60 starting balls.
        if (jsonObject.GetString("BallNumb") == null || jsonObject.GetString("BallNumb").Equals(string.Empty))
        {
            mGameData.initballNum = 60;
        }
        else
        {
            mGameData.initballNum = int.Parse(jsonObject.GetString("BallNumb"));
        }

        // The level is built from str only after the star and ball values are set; after that the
        // gun is given initballNum balls.
        GameController._instance.mapRoot.levelBuilder.LoadLevelUsingStr(str);


        PanelManager.instance.uiBattle.ShowPreview();
        GameController._instance.mapRoot.shootGun.InitBallList(mGameData.initballNum);
        GameController._instance.mapRoot.OnBattle();
        GameController._instance.mapRoot.ShowDiamond();
        PanelManager.instance.uiBattle.ReSetScore();
        // UMeng 新一关的开始
        Umeng.GA.StartLevel("Level-" + mGameData.currentLevel.ToString());
    }

    public void OnCancelButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");

        // Judge adds the dialog to panelList each time it opens, so it is removed here to keep the
        // list in step.
        if (mGameData.panelList.Contains(dialog))
            mGameData.panelList.Remove(dialog);
        // From a result panel, cancel only hides the dialog, and code 5 also closes the current
        // panel. Otherwise the current panel is closed and the settings UI is reopened.
        if (isResult)
        {
            size = UnityAdsAndAdmob._ins._advertisementsSize;
            dialog.SetActive(false);
            if (currentDown == 5)
                GameController._instance.pm.CloseCurrentPanel();
        }
        else
        {
            GameController._instance.pm.CloseCurrentPanel();
            GameController._instance.OpenUISetting();
            size = UnityAdsAndAdmob._ins._advertisementsSize;
        }
    }

    void OnCloseButtonClick()
    {
        // Close on the success panel goes through the dialog with code 4, which ends in
        // SuccessBackHome.
        Judge(4);
    }

    void SuccessBackHome()
    {
        UnityAdsAndAdmob.GameAnalyticsRememberFor9("Gaming_LevelFinsh", "Click_Close");
        // The analytics event above is recorded before this check, so a click during the star
        // reveal is logged but otherwise ignored.
        if (!_StarSetEnd)
        {
            return;
        }
        UnityAdsAndAdmob._ins.ShowExtraInterstitial(5, 5);
        SoundManager.Instance.PlaySoundAudio("Click");
        UnityAdsAndAdmob.ShowInterstitial();
        // The first row of the level select list is refreshed only while a further level exists,
        // that is, while currentLevel is below levelCount.Length.
        if (mGameData.currentLevel< GameController._instance.mapRoot.levelBuilder.levelCount.Length)
            PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value.UpdateLevelItem(PanelManager.instance.uiMain._LevelSelectPanel._ItemLinkedLists.First.Value._CurrentRow);
        PanelManager.instance.uiBattle.Remove();
        PanelManager.instance.uiBattle.ReSetScore();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.StartGame();
        GameController._instance.mapRoot.GoLevelHome();

    }

    public void Judge(int i)
    {
        // Opens the confirm dialog and registers it in panelList. The code is kept for
        // OnSureButtonClick, and the title comes from the language dictionary. Codes 2, 4 and 5
        // share the BackMain title; any other code leaves the title unchanged.
        dialog.SetActive(true);
        mGameData.panelList.Add(dialog.gameObject);
        currentDown = i;
        if (currentDown == 1)
        {
            titleText.text = mGameData.currentLanguageDic["Restart"];
        }
        else if (currentDown == 2 || currentDown == 4)
        {
            titleText.text = mGameData.currentLanguageDic["BackMain"];
        }
        else if (currentDown == 3)

        {
            titleText.text = mGameData.currentLanguageDic["NextLevel"];
        }
        else if (currentDown == 5)
        {
            titleText.text = mGameData.currentLanguageDic["BackMain"];

        }
    }
    /// <summary>
    /// isshowad pauses the countdown while a revive ad is showing, and count holds the seconds left
    /// out of 10.
    /// </summary>
    bool isshowad;
    float count = 10;
    private void Update()
    {
        // The countdown runs only while the ring is visible and no ad is showing. Example: 2.5
        // seconds after ShowRebornPanel, count is 7.5 and the ring fill is 0.75.
        if (remainImage.fillAmount > 0 && !isshowad)
        {
            count -= Time.deltaTime;
            remainImage.fillAmount = count / 10;
            // On timeout the revive panel closes, the fail panel opens and one revive is used up.
            if (count <= 0)
            {
                count = 10;
                remainImage.fillAmount = 0;
                rebornObj.SetActive(false);
                GameController._instance.mapRoot.HideAnim();
                PanelManager.instance.uiSettlement.ShowFailPlane();
                GameController._instance.mapRoot.CountReborn--;
            }
        }
    }
    /// <summary>
    /// Cleared when the revive offer opens and set by a reject, so that ShowFailPlane skips the
    /// Lost sound already played here.
    /// </summary>
    public bool isReborn;
    public void ShowRebornPanel()
    {
        SoundManager.Instance.PlaySoundAudio("Lost");
        isReborn = false;
        rebornObj.SetActive(true);
        // A full ring and a count of 10 start a fresh 10-second countdown in Update.
        remainImage.fillAmount = 1;
        isshowad = false;
        count = 10;
        // The continue button is enabled and un-greyed if a video is available; otherwise it is
        // disabled and greyed.
        UnityAdsAndAdmob._ins.JudgeHasVedio(() =>
        {
            continueButton.interactable = true;
            rebornImage.material.DisableKeyword("IMAGE_GREY_ON");
        }, () =>
        {
            continueButton.interactable = false;
            rebornImage.material.EnableKeyword("IMAGE_GREY_ON");
        });
    }

    void OnContinueButtonClick()
    {
        UnityAdsAndAdmob.GameAnalyticsRememberForVedio("Gaming_Lose_Continue");
        // isshowad is set before the ad is requested, which freezes the countdown so it cannot run
        // out while the ad loads.
        isshowad = true;
        SoundManager.Instance.PlaySoundAudio("Click");
        OnAdShowing();
    }

    void OnAdShowing()
    {
        // The flag is cleared right before the check, so the ad request is made.
        mGameData.isPlayVedio = false;
        if (!mGameData.isPlayVedio)
        {
            // When the ad completes, the battle resumes, the revive and current panels close,
            // ContinueToDestroy runs and one revive is used. If the ad fails, isshowad is cleared
            // and the countdown resumes from where it stopped.
            UnityAdsAndAdmob._ins.ShowExtraVedio(() =>
            {
                //回退数据到上一次落的球
                mGameData.OnBattle = true;
                GameController._instance.mapRoot.HideAnim();
                remainImage.fillAmount = 0;
                rebornObj.SetActive(false);
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.mapRoot.ContinueToDestroy();
                GameController._instance.mapRoot.CountReborn--;
                // The ring is refilled after closing, but isshowad stays true, so Update does not
                // count down until the next ShowRebornPanel clears the flag.
                remainImage.fillAmount = 1;
                GameController._instance.mapRoot._IsDie = false;
            },()=> {
                isshowad = false;
            },18);
        }      
    }

    void OnRejectButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // Rejecting skips the rest of the countdown and goes straight to the fail panel.
        rebornObj.SetActive(false);
        isReborn = true;
        GameController._instance.mapRoot.HideAnim();
        PanelManager.instance.uiSettlement.ShowFailPlane();
        // Clearing the fill stops Update's countdown.
        remainImage.fillAmount = 0;
    }

    void ShowSquare()
    {
        // Resets every map collider to its start state so the same level can be replayed without
        // reloading.
        UnityAdsAndAdmob.ShowInterstitial();

        // The square lookup is rebuilt from scratch on each replay.
        mGameData.currentLevelSquare.Clear();
        for (int i = 0; i < GameController._instance.mapRoot.BaseColliders.Count; i++)
        {
            BaseCollider collider = GameController._instance.mapRoot.BaseColliders[i];
            collider.isDestory = false;
            if (collider.colliderType == ColliderType.Chunk)
            {
                ChunkCollider chunkCollider = collider as ChunkCollider;

                // Diamond chunks go back to the plain square sprite and colour before initChunk
                // restores their TotalScore.
                if (chunkCollider.isDiamond)
                {
                    chunkCollider.isDiamond = false;
                    chunkCollider.mSprite.sprite = Resources.Load<Sprite>("Prefab/Textures/square");
                    chunkCollider.ColorInit();

                }

                chunkCollider.initChunk(chunkCollider.TotalScore);

                // The match is on the object name, so the cast is only applied to colliders named
                // exactly FixationSwitchSquare.
                if (chunkCollider.name == "FixationSwitchSquare")
                {
                    FixationSwitchCollider fixationSwitchCollider = chunkCollider as FixationSwitchCollider;
                    fixationSwitchCollider.isClosed = false;
                    fixationSwitchCollider.CloseAction();
                }
            }
            collider.ReSetingLocalPosition();
            if (GameController._instance.mapRoot.ishasFixation)
                mGameData.currentLevelSquare.Add(collider.Pos_x + "_" + collider.Pos_y, collider.transform);
            // Colliders below local y 13 are shown; those at 13 or above stay hidden.
            if (collider.transform.localPosition.y < 13f)
            {
                collider.ShowThisCollider();
            }
            else
            {
                collider.HideThisCollider();
            }

        }
    }

    public void ShowSuccessPlane()
    {
        // Setting gameResult and zeroing currentPlusCount lets the video button offer its +5 ball
        // reward again.
        gameResult = true;
        mGameData.currentPlusCount = 0;
        // The success video button's state follows whether a video is available.
        UnityAdsAndAdmob._ins.JudgeHasVedio(() =>
        {
            successLoading.SetActive(false);

            successVedioButton.interactable = true;
            successChildImage.material.DisableKeyword("IMAGE_GREY_ON");
        }, () =>
        {
            successLoading.SetActive(true);

            successVedioButton.interactable = false;
            successChildImage.material.EnableKeyword("IMAGE_GREY_ON");
        });
        size = UnityAdsAndAdmob._ins._advertisementsSize;
        _StarSetEnd = false;
        Umeng.GA.FinishLevel("Level-" + mGameData.currentLevel.ToString());
        UnityAdsAndAdmob.ShowCommon();

        // A stored starCount of 0 at index currentLevel - 1 (levels count from 1) marks a first
        // clear. Only then are the map's diamonds added to the gems, and the evaluate panel opens
        // at levels 5 and 9 unless canShowAccess is set.
        if (DataManager._levelItems[(mGameData.currentLevel) - 1].starCount == 0)
        {
            if (!mGameData.canShowAccess)
            {
                if (mGameData.currentLevel == 5)
                {
                    GameController._instance.OpenUIEvaluatePanel();
                }
                else if (mGameData.currentLevel == 9)
                {
                    GameController._instance.OpenUIEvaluatePanel();
                }
            }

            mGameData.CurrentGems += GameController._instance.mapRoot.diamondCount;
        }
        isSuccess = true;
        isResult = true;
        Time.timeScale = 1;
        if (isSuccess)
        {
            // JudgeStar fills successStars before the coroutine starts, because UpdaetSilder
            // compares against it.
            JudgeStar();
            isSuccess = false;
        }

        // StartCoroutine runs GameResult up to its first yield before returning, so the level's
        // stored star count is read before SaveSuccessStars is called below.
        StartCoroutine(GameResult());

        DataManager.SaveSuccessStars();
        // Revive state is reset for the next level.
        GameController._instance.mapRoot.CountReborn = 1;
        GameController._instance.mapRoot._IsDie = false;
        SoundManager.Instance.PlaySoundAudio("Win");
        successPanel.SetActive(true);
        dialog.SetActive(false);
        starController.SetActive(true);
        // Listeners are rebuilt on each show so repeated wins do not stack handlers. While a
        // further level exists, the button goes to the next level once the stars are settled;
        // otherwise it goes home at once.
        backMainButton.onClick.RemoveAllListeners();      
        if ((mGameData.currentLevel) < GameController._instance.mapRoot.levelBuilder.levelCount.Length)
            backMainButton.onClick.AddListener(() =>
            {
                if (_StarSetEnd)
                {
                    BackMainButton();
                }
            });
        else backMainButton.onClick.AddListener(GoHome);
        successlevelTitle.text = mGameData.currentLanguageDic["Success"];
    }

    public void ShowFailPlane()
    {
        gameResult = false;

        // A positive currentPlusCount means the +5 ball video was already used this round, so the
        // fail video button stays disabled. ShowSuccessPlane sets the count back to zero.
        if (mGameData.currentPlusCount > 0)
        {
            failLoading.SetActive(true);
            failVedioButton.interactable = false;
            failChildImage.material.EnableKeyword("IMAGE_GREY_ON");

        }

        else
        {
            UnityAdsAndAdmob._ins.JudgeHasVedio(() =>
            {
                failVedioButton.interactable = true;
                failChildImage.material.DisableKeyword("IMAGE_GREY_ON");
                failLoading.SetActive(false);
            }, () =>
            {
                failVedioButton.interactable = false;
                failChildImage.material.EnableKeyword("IMAGE_GREY_ON");

                failLoading.SetActive(true);
            });
        }

        size = UnityAdsAndAdmob._ins._advertisementsSize;
        UnityAdsAndAdmob.ShowCommon();
        Umeng.GA.FailLevel("Level-" + mGameData.currentLevel.ToString());
        isSuccess = false;
        // Skips the Lost sound after a reject, because ShowRebornPanel already played it.
        if (!isReborn)
            SoundManager.Instance.PlaySoundAudio("Lost");
        // These buttons are rewired on each show so only one handler stays attached.
        backDialogToMainButton.onClick.RemoveAllListeners();
        backDialogToMainButton.onClick.AddListener(BackDialogToMianButton);
        againButton.onClick.RemoveAllListeners();
        againButton.onClick.AddListener(AgainButton);
        starController.SetActive(true);
        failPanel.SetActive(true);
        dialog.SetActive(false);
        faillevelTitle.text = mGameData.currentLanguageDic["Losed"];
        // Redraws the star progress bar from the saved awardStarCount without changing the total.
        UpdateSlider();
    }

    void BackDialogToMianButton()
    {

        // Leaving from the fail panel resets revive state and asks for confirmation with code 2.
        UnityAdsAndAdmob.GameAnalyticsRememberFor9("Gaming_LevelFinsh", "Click_Next");
        GameController._instance.mapRoot.CountReborn = 1;
        GameController._instance.mapRoot._IsDie = false;
        SoundManager.Instance.PlaySoundAudio("Click");
        isResult = true;
        Judge(2);
    }
    void AgainButton()
    {
 
        // Restart asks for confirmation with code 1. isResult is set so that cancel only hides the
        // dialog.
        UnityAdsAndAdmob.GameAnalyticsRememberFor9("Gaming_LevelFinsh", "Click_Restart");
        GameController._instance.mapRoot.CountReborn = 1;
        GameController._instance.mapRoot._IsDie = false;
        SoundManager.Instance.PlaySoundAudio("Click");
        isResult = true;
        Judge(1);
    }
    public void HideSuccess()
    {
        successPanel.SetActive(false);
    }
    public void HideFail()
    {
        failPanel.SetActive(false);
    }
    private void UpdateSlider()
    {
        // Below 30 stars, progress is shown out of 30; from 30 it is shown out of 60 with the
        // first milestone icon full, and the second icon turns full at 60. Example: 45 gives a
        // slider value of 0.75, the text "45/60", the first icon full and the second half
        // transparent.
        if (mGameData.awardStarCount >= 30)
        {
            star1.color = new Color(1, 1, 1, 1f);
            star2.color = new Color(1, 1, 1, 0.5f);
            if (mGameData.awardStarCount >= 60)
            {
                star2.color = new Color(1, 1, 1, 1f);
            }
            starSlider.value = (float)mGameData.awardStarCount / 60;
            totalStar.text = mGameData.awardStarCount + "/60";
        }
        else if (mGameData.awardStarCount < 30)
        {
            star1.color = new Color(1, 1, 1, 0.5f);
            star2.color = new Color(1, 1, 1, 0.5f);
            starSlider.value = (float)mGameData.awardStarCount / 60;
            totalStar.text = mGameData.awardStarCount + "/30";
        }
    }
    int currentStarCount;
    IEnumerator GameResult()
    {
        // All stars are hidden first so each reveal starts from none.
        for (int i = 0; i < star.Length; i++)
        {
            star[i].SetActive(false);
        }

        // The star count stored before this win; 0 means a first clear, and UpdaetSilder compares
        // against this value.
        currentStarCount = DataManager._levelItems[(mGameData.currentLevel) - 1].starCount;
        // On a replay, the bar is drawn from the current total before any star is added.
        if (DataManager._levelItems[(mGameData.currentLevel) - 1].starCount > 0)
        {
            if (mGameData.awardStarCount >= 30)
            {
                star1.color = new Color(1, 1, 1, 1f);
                star2.color = new Color(1, 1, 1, 0.5f);
                if (mGameData.awardStarCount >= 60)
                {
                    star2.color = new Color(1, 1, 1, 1f);
                }
                starSlider.value = (float)mGameData.awardStarCount / 60;
                totalStar.text = mGameData.awardStarCount + "/60";
            }
            else if (mGameData.awardStarCount < 30)
            {
                star1.color = new Color(1, 1, 1, 0.5f);
                star2.color = new Color(1, 1, 1, 0.5f);
                starSlider.value = (float)mGameData.awardStarCount / 60;
                totalStar.text = mGameData.awardStarCount + "/30";
            }
        }
        // Stars appear half a second apart, with one UpdaetSilder call per star, and a score below
        // oneStar reveals none. Example: with oneStar 100, twoStar 200 and threeStar 300, a score
        // of 250 reveals two stars.
        if (mGameData.CurrentScore >= mGameData.oneStar && mGameData.CurrentScore < mGameData.twoStar)
        {
            SoundManager.Instance.PlayStarAudio();
            star[1].SetActive(false);
            star[2].SetActive(false);
            star[0].SetActive(true);
            starSlider.value = (float)mGameData.awardStarCount / 60;
            yield return new WaitForSeconds(.5f);
            UpdaetSilder();
        }
        else if (mGameData.CurrentScore >= mGameData.twoStar && mGameData.CurrentScore < mGameData.threeStar)
        {
            star[0].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            UpdaetSilder();
            yield return new WaitForSeconds(.5f);
            star[1].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            star[2].SetActive(false);
            UpdaetSilder();
        }
        else if (mGameData.CurrentScore >= mGameData.threeStar)
        {
            star[0].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            UpdaetSilder();
            yield return new WaitForSeconds(.5f);
            star[1].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            UpdaetSilder();
            yield return new WaitForSeconds(.5f);
            star[2].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            UpdaetSilder();
        }
        // Set after the last reveal, which unlocks the success panel's next-level and home
        // actions.
        _StarSetEnd = true;
    }

    private void JudgeStar()
    {
        // A score below oneStar leaves successStars at whatever value it already had.
        if (mGameData.CurrentScore >= mGameData.oneStar && mGameData.CurrentScore < mGameData.twoStar)
        {
            mGameData.successStars = 1;
        }
        else if (mGameData.CurrentScore >= mGameData.twoStar && mGameData.CurrentScore < mGameData.threeStar)
        {
            mGameData.successStars = 2;
        }
        else if (mGameData.CurrentScore >= mGameData.threeStar)
        {
            mGameData.successStars = 3;
        }
    }

    public void UpdaetSilder()
    {
        // lastCount keeps the total from before this step for the milestone checks below.
        int lastCount = mGameData.awardStarCount;
        // On a first clear each call adds one star, so a three-star first clear adds three. On a
        // replay only an improvement counts. Example: a stored 1 star beaten with 3 gives a
        // difference of 2 on the first call (+1, stored count becomes 2), 1 on the second (+1,
        // becomes 3) and 0 on the third, so two stars are added; a worse result adds nothing.
        if (currentStarCount == 0)
        {
            mGameData.awardStarCount++;
        }
        else
        {
            float starDifference = (mGameData.successStars - currentStarCount);
            if (starDifference == 1)
            {
                mGameData.awardStarCount++;
                currentStarCount = mGameData.successStars;
            }
            else if (starDifference == 2)
            {
                mGameData.awardStarCount++;
                currentStarCount++;
            }
        }

        // Milestone rewards are keyed on exact equality and paid only by the step that moved the
        // counter, so each fires once as the counter passes through 30 and then 60.
        if (mGameData.awardStarCount == 30 && lastCount != 30)
        {
            mGameData.CurrentGems += 50;
            Sprite[] sprites = { diamond };
            int[] values = { 50 };
            mGameData.isPlayAdForSettlement = true;
            GameController._instance.OpenUIAwardTip(1, sprites, values);
        }
        if (mGameData.awardStarCount == 60 && lastCount != 60)
        {
            mGameData.CurrentGems += 100;
            Sprite[] sprites = { diamond };
            int[] values = { 100 };
            mGameData.isPlayAdForSettlement = true;
            GameController._instance.OpenUIAwardTip(1, sprites, values);
        }

        // Redraws the bar on the same scale that UpdateSlider uses.
        if (mGameData.awardStarCount < 30)
        {
            star1.color = new Color(1, 1, 1, 0.5f);
            star2.color = new Color(1, 1, 1, 0.5f);
            starSlider.value = (float)mGameData.awardStarCount / 60;
            totalStar.text = mGameData.awardStarCount + "/30";
        }
        else if (mGameData.awardStarCount <= 60)
        {
            starSlider.value = (float)mGameData.awardStarCount / 60;
            totalStar.text = mGameData.awardStarCount + "/60";
            star1.color = new Color(1, 1, 1, 1f);
            if (mGameData.awardStarCount == 60)
            {
                star2.color = new Color(1, 1, 1, 1f);
            }
        }

        // Going past 60 starts a new cycle at 1, shown out of 30. Example: 60 plus one becomes 1,
        // with a slider value of 1/60.
        if (mGameData.awardStarCount > 60)
        {
            star1.color = new Color(1, 1, 1, 0.5f);
            star2.color = new Color(1, 1, 1, 0.5f);
            mGameData.awardStarCount = 1;
            starSlider.value = (float)mGameData.awardStarCount / 60;
            totalStar.text = mGameData.awardStarCount + "/30";
        }
    }

    public void ChangeLanguage()
    {
        // Each slot gets a fixed language key; slots 5 and 7 both show the FailLevel text.
        needChangeLanguage[0].text = mGameData.currentLanguageDic["YES"];
        needChangeLanguage[1].text = mGameData.currentLanguageDic["NO"];
        needChangeLanguage[2].text = mGameData.currentLanguageDic["RebornTitle"];
        needChangeLanguage[3].text = mGameData.currentLanguageDic["RebornVedio"];
        needChangeLanguage[4].text = mGameData.currentLanguageDic["RebornReject"];
        needChangeLanguage[5].text = mGameData.currentLanguageDic["FailLevel"];
        needChangeLanguage[7].text = mGameData.currentLanguageDic["FailLevel"];
    }

}
