/*
 * Runs the main menu screen. Awake finds the child widgets by fixed hierarchy paths and adjusts
 * the layout for a few screen sizes. Start, a coroutine, wires the button listeners, restores the
 * saved language and may open the membership panel. A seven-step daily sign-in cycle is kept in
 * mGameData.CurrentSignInTimes plus a "year/month/day" stamp built from the year, mouth and day
 * fields, which SplitTime fills from a network time string, so every sign-in check depends on a
 * time fetch having finished first. Panels opened here are added to mGameData.panelList and
 * removed again when closed. Update shows a banner once and, while mGameData.Paragraph is
 * non-empty, refetches network time every 300 seconds.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Derives from BaseView. OnEnter adds the ad-button greying on top of the base behaviour, and
/// OnExit only defers to the base.
/// </summary>
public class UIMain : BaseView
{
    /// <summary>
    /// Holds one UILevelItem per level, built in InitLevel and shared by reference through
    /// DataManager._levelItems.
    /// </summary>
    private List<UILevelItem> _LevelItems;
    private GameObject settingPanel;
    private Transform content;
    private RectTransform RectContent;
    private Scrollbar scorBar;
    private GameObject levelItem;
    private Button settingButton;
    private Button colseButton;
    private Button musicButton;
    private Button signInButton;
    private Text signInButtonText;
    private Button closeSignInButton;
    private Button CheckButton;
    private Button SignVedioButton;
    private Button h_BallPattern;
    private Button LoopPatternButton;
    private Button bottomShopButton;
    private Button bottomBallButton;
    private Button languageButton;
    private Button englishButton;
    private Button chineseButton;
    public Button PurchserOut;
    private Button NOADSLoginButton;
    private Button NOADSSettingButton;
    private Button exitButton;
    private Button sureToExit;
    private Button cancelToExit;
    private Text levelText;
    private Text starText;
    private Text userDiamond;
    /// <summary>
    /// ChangeText writes indexes 0 to 11 by fixed key, so this array must hold at least twelve Text
    /// entries in that exact order.
    /// </summary>
    public Text[] needChangeLanguage;
    private Transform musicOn;
    private Transform musicOff;
    private Transform signInPanel;
    private RectTransform singRect;
    private RectTransform settingRect;
    private RectTransform StarRect;
    private RectTransform usedRect;
    /// <summary>
    /// Holds the sign-in day markers. Day n lights index n - 1, and CurrentSignInTimes reaches 7,
    /// so seven entries are needed.
    /// </summary>
    public GameObject[] CheckArray;
    private GameObject h_BallEffectObj;
    private GameObject language;
    private GameObject exitPanel;
    private HorizontalLayoutGroup bottomPanel;
    /// <summary>
    /// Holds the reward icons passed to the award tip. Index 0 goes with gems, and the other
    /// indexes go with the prop rewards. ParaphAward reads up to index 5.
    /// </summary>
    public Sprite[] ItemSprite;
    private SimpleJson.JsonObject Jdata;
    private int TotalStar;
    /// <summary>
    /// Tells whether today's sign-in reward can still be claimed. OnCheckSign and ShowCheck set it
    /// from the date stamp, and a successful claim clears it.
    /// </summary>
    private bool isCanAward;
    private ResolutionType type;
    public Image singImage;
    public Image checkImage;
    public GameObject _Content;
    private GridLayoutGroup _ContentGroup;
    private ContentSizeFitter _ContentSizeFitter;
    public UILevelSelect _LevelSelectPanel;
    public Text signDoubleText;
    public Image awardLoading;
    public Image awardImage;
    /// <summary>
    /// Supplies the award preview picture. It is indexed with CurrentSignInTimes - 1 after a claim,
    /// or with CurrentSignInTimes % 7 while a claim is open.
    /// </summary>
    public Sprite[] awardSprite;
    public Button _subscription;
    [HideInInspector]
    public UIMemberParaph _uiMemberParaph;
    public Button purchaseDiamond;
    /// <summary>
    /// Alternates between 0 and 1 on each JudgeUIMemberState call. The membership panel can only
    /// auto-open on calls that find it at 0.
    /// </summary>
    private int exchangeMemberCount;
    /// <summary>
    /// Is true while the sign-in panel was opened by ShowSignPanel rather than by the player. It
    /// suppresses the click analytics event and is reset when the panel closes.
    /// </summary>
    private bool isAutiomative;
    /// <summary>
    /// The fields year through sec hold the most recent network time, as parsed by SplitTime. All
    /// date stamps in this class are built from them.
    /// </summary>
    public int year;
    public int mouth;
    public int day;
    public int hour;
    public int min;
    public int sec;
    private string timeStr;
    /// <summary>
    /// When true, the next successful GainParaphTime(callback) fetch stores the full date and time
    /// in mGameData.ParagraphDateTime and then clears this flag.
    /// </summary>
    public bool isFirst;
    /// <summary>
    /// Counts seconds since the last periodic time refresh in Update. ShowUIMember resets it to 0.
    /// </summary>
    private float caculateTime;
    /// <summary>
    /// Stops Update from requesting the banner again every frame. The failure callback in
    /// GainParaphTime clears it, which lets the banner be shown again.
    /// </summary>
    public bool isOpenBanner;
    private float remainTime;
    /// <summary>
    /// Makes sure only one branch of OnMusicButtonClick runs per click. It is true between clicks.
    /// </summary>
    private bool isPress = true;
    /// <summary>
    /// Awake sets this to 1.1 or 1 by screen type. Later checks there override earlier ones.
    /// </summary>
    public float width = 1f;

    public override void OnEnter()
    {
        base.OnEnter();
        // Greys out the no-ads buttons unless both UnityAdsAndAdmob.isNoADS and isADSShow are
        // true. Start repeats the same test once the buttons are known to be assigned.
        if (!UnityAdsAndAdmob.isNoADS || !UnityAdsAndAdmob.isADSShow)
        {
            // NOADSLoginButton is assigned in Awake, so this check covers OnEnter being called
            // while it is still null. NOADSSettingButton is assigned on the next line of Awake and
            // is not checked on its own.
            if (NOADSLoginButton != null)
            {
                NOADSLoginButton.interactable = false;
                NOADSSettingButton.interactable = false;
            }
            GameController._instance.mapRoot.NOADSImage.material.EnableKeyword("IMAGE_GREY_ON");
        }
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void Awake()
    {
        // InitLevel runs before anything else here and reads
        // GameController._instance.mapRoot.levelBuilder, so the controller and map root must
        // already exist when this view wakes.
        InitLevel();
        type = DeviceUtil.ScreenType();
        // Each Find below uses a fixed child path. A renamed or moved child makes Find return
        // null, and the chained GetComponent or gameObject call then throws, so the prefab
        // hierarchy must match these strings.
        _Content = transform.Find("CenterContent/Scroll View/Viewport/Content").gameObject;
        _ContentGroup = _Content.GetComponent<GridLayoutGroup>();
        _ContentSizeFitter = _Content.GetComponent<ContentSizeFitter>();
        _LevelSelectPanel = transform.Find("CenterContent").GetComponent<UILevelSelect>();
        bottomPanel = transform.Find("BottonPlane/BG1").GetComponent<HorizontalLayoutGroup>();
        singRect = transform.Find("TopPlane/BG/LoginGifts").GetComponent<RectTransform>();
        settingRect = transform.Find("TopPlane/BG/Setting").GetComponent<RectTransform>();
        usedRect = transform.Find("TopPlane/BG/Used").GetComponent<RectTransform>();
        StarRect = transform.Find("TopPlane/BG/TotalStar").GetComponent<RectTransform>();
        settingButton = transform.Find("TopPlane/BG/Setting").GetComponent<Button>();
        colseButton = transform.Find("SettingPlane/Close").GetComponent<Button>();
        settingPanel = transform.Find("SettingPlane").gameObject;
        language = transform.Find("LanguageSelect").gameObject;
        signInPanel = transform.Find("SignInPlane");
        starText = transform.Find("TopPlane/BG/TotalStar/Text").GetComponent<Text>();
        musicButton = transform.Find("SettingPlane/Music").GetComponent<Button>();
        englishButton = language.transform.Find("ENButton").GetComponent<Button>();
        chineseButton = language.transform.Find("CNButton").GetComponent<Button>();
        languageButton = transform.Find("SettingPlane/Language").GetComponent<Button>();
        signInButton = transform.Find("TopPlane/BG/LoginGifts").GetComponent<Button>();
        closeSignInButton = signInPanel.Find("CloseButton").GetComponent<Button>();
        CheckButton = signInPanel.transform.Find("BG/SignInButton").GetComponent<Button>();
        signInButtonText = CheckButton.transform.Find("Text").GetComponent<Text>();
        SignVedioButton = signInPanel.transform.Find("BG/VedioButton").GetComponent<Button>();
        h_BallPattern = transform.Find("BottonPlane/BG1/H_BALL").GetComponent<Button>();
        LoopPatternButton = transform.Find("BottonPlane/BG1/LOOP").GetComponent<Button>();
        bottomShopButton = transform.Find("BottonPlane/BG1/Shop").GetComponent<Button>();
        bottomBallButton = transform.Find("BottonPlane/BG1/BALL").GetComponent<Button>();
        NOADSLoginButton = transform.Find("SignInPlane/NOADSButton").GetComponent<Button>();
        NOADSSettingButton = transform.Find("SettingPlane/NOADSButton").GetComponent<Button>();
        exitButton = transform.Find("BottonPlane/BG1/Exit").GetComponent<Button>();
        exitPanel = transform.Find("QuitPanel").gameObject;
        sureToExit = exitPanel.transform.Find("BG/SureButton").GetComponent<Button>();
        cancelToExit = exitPanel.transform.Find("BG/CancelButton").GetComponent<Button>();
        musicOn = musicButton.transform.Find("MusicOn");
        musicOff = musicButton.transform.Find("MusicOFF");
        userDiamond = transform.Find("TopPlane/BG/Used/Text").GetComponent<Text>();
        h_BallEffectObj = transform.Find("BottonPlane/BG1/H_BALL/H_Ball_glow").gameObject;

        #region 屏幕适配
        // The screen checks run in order and can overwrite width. For example, a device detected
        // as Screen_Large_IphoneX gets width 1.1 and a raised bottom bar at y 140, but a later
        // matching iPad or iPhone 1080x1920 check resets width to 1.
        if (type == ResolutionType.Screen_Large_IphoneX)
        {
            Transform bottomPlane = transform.Find("BottonPlane");
            bottomPlane.localPosition = new Vector3(0f, 140f, 0f);
            width = 1.1f;
        }
        if (Screen.width == 1440 && Screen.height == 2560)
        {
            width = 1.1f;
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer && Screen.width == 1080 && Screen.height == 1920)
        {
            width = 1f;
        }
        if (type == ResolutionType.Screen_Large_Ipad)
        {
            width = 1f;
        }
        // At 1440x2880 the top-left icons move 15 units left and the top-right counters move 15
        // right. The bottom bar gets -15 left padding and is squeezed to 0.9 of its width.
        if (Screen.width == 1440 && Screen.height == 2880)
        {
            singRect.anchoredPosition = new Vector2(singRect.anchoredPosition.x - 15f, singRect.anchoredPosition.y);
            settingRect.anchoredPosition = new Vector2(settingRect.anchoredPosition.x - 15f, settingRect.anchoredPosition.y);
            StarRect.anchoredPosition = new Vector2(StarRect.anchoredPosition.x + 15f, StarRect.anchoredPosition.y);
            usedRect.anchoredPosition = new Vector2(usedRect.anchoredPosition.x + 15f, usedRect.anchoredPosition.y);
            bottomPanel.padding.left = -15;
            bottomPanel.gameObject.transform.localScale = new Vector3(0.9f, 1f, 1f);
        }
        #endregion
    }

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so everything after the yield below runs at
    /// the end of the first frame rather than straight after Awake.
    /// </summary>
    private IEnumerator Start()
    {
        // Starts a network time fetch that fills year through sec. Sign-in and membership checks
        // made before the reply arrives still see the previous values.
        GainParaphTime();
        settingButton.onClick.AddListener(OnSettingButtonClick);
        colseButton.onClick.AddListener(OnCloseButtonClick);
        musicButton.onClick.AddListener(OnMusicButtonClick);
        languageButton.onClick.AddListener(OnLanguageButtonClick);
        englishButton.onClick.AddListener(OnEnglishButtonClick);
        chineseButton.onClick.AddListener(OnChineseButtonClick);
        bottomShopButton.onClick.AddListener(OnShopButtonClick);
        bottomBallButton.onClick.AddListener(OnBallButtonClick);
        signInButton.onClick.AddListener(OnSignInButtonClick);
        closeSignInButton.onClick.AddListener(OnSignInPanelCloseClick);
        CheckButton.onClick.AddListener(OnCheckButtonClick);
        SignVedioButton.onClick.AddListener(OnSignVedioButtonClick);
        h_BallPattern.onClick.AddListener(OnH_BallPatternButtonClick);
        LoopPatternButton.onClick.AddListener(OnLoopPatternButtonClick);
        NOADSLoginButton.onClick.AddListener(OnNOADSButtonClick);
        NOADSSettingButton.onClick.AddListener(OnNOADSButtonClick);
        exitButton.onClick.AddListener(OnExitButtonClick);
        sureToExit.onClick.AddListener(() =>
        {
            Application.Quit();
        });
        cancelToExit.onClick.AddListener(() =>
        {
            // Each panel closed here is removed from mGameData.panelList, mirroring the Add done
            // when it was opened.
            if (mGameData.panelList.Contains(exitPanel))
            {
                mGameData.panelList.Remove(exitPanel);
            }
            exitPanel.SetActive(false);
        });
        purchaseDiamond.onClick.AddListener(() =>
        {
            SoundManager.Instance.PlaySoundAudio("Click");
            GameController._instance.OpenUIShop();
            PanelManager.instance.uIShopPanel.ShowShopOrBallPanel(0);
        });
        userDiamond.text = mGameData.CurrentGems.ToString();
        UpdateTotalStar();
        language.SetActive(false);
        h_BallEffectObj.SetActive(false);
        // The remaining setup waits until the end of this frame, so the calls into PanelManager
        // panels and the language refresh run after the rest of this frame's updates.
        yield return new WaitForEndOfFrame();
        PanelManager.instance.uIH_Battle.InitTime();
        ShowH_BallEffect();
        InitLanguage();
        awardLoading.material.EnableKeyword("IMAGE_GREY_ON");
        // After purchases are restored, NoADSSeting is called from the restore callback.
        PurchserOut.onClick.AddListener(() =>
        {
            GameController._instance.purchaser.RestorePurchases(() =>
            {
                UnityAdsAndAdmob.NoADSSeting();
            });
        });
        _subscription.onClick.AddListener(() =>
        {
            ShowUIMember();
        });
        if (!UnityAdsAndAdmob.isADSShow || !UnityAdsAndAdmob.isNoADS)
        {
            NOADSLoginButton.interactable = false;
            NOADSSettingButton.interactable = false;
        }
        // Resetting the counter to 0 just before the check means the first call after start can
        // open the membership panel.
        exchangeMemberCount = 0;
        JudgeUIMemberState();
    }

    /// <summary>
    /// The panel opens only when mGameData.Paragraph is exactly the empty string and the counter is
    /// 0. A null Paragraph does not match. The counter then flips, so over three calls the first
    /// and third can open the panel and the second cannot.
    /// </summary>
    public void JudgeUIMemberState()
    {
        if (mGameData.Paragraph == string.Empty && exchangeMemberCount == 0)
        {
            ShowUIMember();
        }
        if (exchangeMemberCount == 0)
        {
            exchangeMemberCount = 1;
        }
        else if (exchangeMemberCount == 1)
        {
            exchangeMemberCount = 0;
        }
    }

    /// <summary>
    /// Closes the banner and sets OnMemberPanel so that Update stops re-showing it while the
    /// membership panel is up. ShowMemberPanel runs only from the time-fetch callback, and
    /// GainParaphTime(callback) does nothing when Paragraph is null or empty.
    /// </summary>
    private void ShowUIMember()
    {
        UnityAdsAndAdmob.CloseBanner();
        remainTime = 0f;
        mGameData.OnMemberPanel = true;
        GameController._instance.OpenUIMember();
        _uiMemberParaph.InitLanguageText();
        GainParaphTime(() =>
        {
            ShowMemberPanel();
        });
        // Resetting caculateTime pushes the next periodic time refresh in Update a full 300
        // seconds after this fetch.
        caculateTime = 0f;
    }

    public void ShowNoADSButton()
    {
    }

    public void OnExitButtonClick()
    {
        UnityAdsAndAdmob.GameAnalyticsRememberFor20("MainMenu", "Click_Exit");
        exitPanel.SetActive(true);
        // The exit panel is added to the shared panel list. The cancel listener in Start removes
        // it again.
        mGameData.panelList.Add(exitPanel);
    }

    private void OnNOADSButtonClick()
    {
        // Both no-ads buttons are passed together so that NoAdsForPanel can update the one on the
        // sign-in panel and the one on the settings panel in one call.
        Button[] buttons = new Button[] { NOADSLoginButton, NOADSSettingButton };
        UnityAdsAndAdmob.NoAdsForPanel(buttons);
    }

    /// <summary>
    /// Builds one item per entry in levelBuilder.levelCount, with IDs starting at 1. For example, a
    /// length of 3 gives IDs 1, 2 and 3. The list is handed to DataManager before
    /// LoadLevelStarInfo, which reads star data into those items.
    /// </summary>
    private void InitLevel()
    {
        _LevelItems = new List<UILevelItem>();
        for (int i = 0; i < GameController._instance.mapRoot.levelBuilder.levelCount.Length; i++)
        {
            UILevelItem item = new UILevelItem();
            item._LevelID = i + 1;
            _LevelItems.Add(item);
        }
        DataManager._levelItems = _LevelItems;
        DataManager.LoadLevelStarInfo();
    }

    /// <summary>
    /// Switches to the C_Battle mode. It sets the colours, mode and UI, loads 60 balls, zeroes the
    /// score fields, then builds the loop model and restarts the scroll. _IsDie is cleared last.
    /// </summary>
    private void OnLoopPatternButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.mapRoot.QueueObj.GetComponent<MeshRenderer>().material.color = HexColor.HexToColor("0B2F49FF");
        Camera.main.backgroundColor = HexColor.HexToColor("153D5AFF");
        mGameData.mGameModel = GameModel.C_Battle;
        GameController._instance.OpenUILoopBattle();
        PanelManager.instance.uILoopBattle.ShowPreview();
        GameController._instance.mapRoot.shootGun.InitBallList(60);
        mGameData.gainScore = 0;
        mGameData.CurrentScore = 0;
        mGameData.successStars = 0;
        GameController._instance.mapRoot.initLoopModel();
        PanelManager.instance.uILoopBattle.ReStarScroll();
        GameController._instance.mapRoot._IsDie = false;
    }

    /// <summary>
    /// Starts treasure mode the same way. ShowH_Ball must load a map before the preview and gift
    /// panels are shown, because they follow the loaded level.
    /// </summary>
    private void OnH_BallPatternButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.mapRoot.levelText.text = "TREASURE";
        GameController._instance.mapRoot.QueueObj.GetComponent<MeshRenderer>().material.color = HexColor.HexToColor("0B2F49FF");
        Camera.main.backgroundColor = HexColor.HexToColor("153D5AFF");
        mGameData.mGameModel = GameModel.H_Battle;
        GameController._instance.OpenUIH_Battle();
        GameController._instance.mapRoot.shootGun.InitBallList(60);
        mGameData.gainScore = 0;
        mGameData.CurrentScore = 0;
        mGameData.successStars = 0;
        ShowH_Ball();
        PanelManager.instance.uIH_Battle.ShowPreview();
        PanelManager.instance.uIH_Battle.ShowH_BattleGift();
        GameController._instance.mapRoot.ShowDiamond();
    }

    public void ShowH_Ball()
    {
        // Random.Range with int arguments excludes the maximum, so adding 1 makes every map
        // reachable. For example, a count of 5 picks 1 to 5 and a key such as "Map_3".
        int mapIndex = Random.Range(1, GameController._instance.mapRoot.levelBuilder.H_BattleCount.Length + 1);
        string levelData = GameController._instance.mapRoot.levelBuilder.GetH_BallData("Map_" + mapIndex);
        GameController._instance.mapRoot.levelBuilder.LoadLevelUsingStr(levelData);
        GameController._instance.mapRoot.OnBattle();
        string giftData = GameController._instance.mapRoot.levelBuilder.GetH_BattleGiftData("Map_" + mapIndex);
        SimpleJson.JsonObject json = SimpleJson.SimpleJson.DeserializeObject(giftData) as SimpleJson.JsonObject;
        // The level is already loaded and OnBattle already called by this point. If any star
        // threshold is missing, this returns and leaves the previous oneStar, twoStar and
        // threeStar values in place. A non-numeric value would make int.Parse throw.
        if (json.GetString("OneStart").Equals(string.Empty) || json.GetString("TwoStart").Equals(string.Empty) || json.GetString("ThreeStart").Equals(string.Empty))
        {
            Debug.LogError("关卡编辑器没有 记录星级信息");
            return;
        }
        mGameData.oneStar = int.Parse(json.GetString("OneStart"));
        mGameData.twoStar = int.Parse(json.GetString("TwoStart"));
        mGameData.threeStar = int.Parse(json.GetString("ThreeStart"));
    }

    #region 设置
    private void OnSettingButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        UnityAdsAndAdmob.GameAnalyticsRememberFor20("MainMenu", "Click_Setting");
        settingPanel.SetActive(true);
        // The panel is added to the shared panel list, and OnCloseButtonClick removes it.
        mGameData.panelList.Add(settingPanel.gameObject);
    }

    private void OnCloseButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        if (mGameData.panelList.Contains(settingPanel))
        {
            mGameData.panelList.Remove(settingPanel);
        }
        settingPanel.SetActive(false);
    }

    private void OnMusicButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // isPress is cleared inside whichever branch runs first, so the second test fails on the
        // same click even if isStop changed. It is set back to true at the end, ready for the next
        // click. The effect is a toggle between the MusicOn and MusicOFF icons.
        if (isPress && !SoundManager.Instance.isStop)
        {
            isPress = false;
            musicOn.gameObject.SetActive(false);
            musicOff.gameObject.SetActive(true);
            SoundManager.Instance.StopSoundAudio();
        }
        if (isPress && SoundManager.Instance.isStop)
        {
            isPress = false;
            musicOn.gameObject.SetActive(true);
            musicOff.gameObject.SetActive(false);
            SoundManager.Instance.OpenSoundAudio();
        }
        isPress = true;
    }
    #endregion

    #region 语言
    private void OnLanguageButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        language.SetActive(true);
    }

    private void OnEnglishButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // The choice is saved under the "language" key that InitLanguage reads at start. The
        // current dictionary is swapped before ChangeText reads from it. Both the language and
        // settings panels close afterwards.
        mGameData.language = "EN";
        PlayerPrefs.SetString("language", mGameData.language);
        mGameData.currentLanguageDic = mGameData.languagesENDic;
        ChangeText();
        language.SetActive(false);
        settingPanel.SetActive(false);
    }

    private void OnChineseButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        mGameData.language = "CN";
        PlayerPrefs.SetString("language", mGameData.language);
        mGameData.currentLanguageDic = mGameData.languagesCNDic;
        ChangeText();
        language.SetActive(false);
        settingPanel.SetActive(false);
    }

    /// <summary>
    /// Every key used here must exist in currentLanguageDic, or the dictionary lookup throws. The
    /// other panels are then asked to refresh their own text from the same dictionary.
    /// </summary>
    private void ChangeText()
    {
        needChangeLanguage[0].text = mGameData.currentLanguageDic["Language"];
        needChangeLanguage[1].text = mGameData.currentLanguageDic["SignName"];
        needChangeLanguage[2].text = mGameData.currentLanguageDic["SignIn"];
        needChangeLanguage[3].text = mGameData.currentLanguageDic["Double"];
        needChangeLanguage[4].text = mGameData.currentLanguageDic["Shop"];
        needChangeLanguage[5].text = mGameData.currentLanguageDic["Ball"];
        needChangeLanguage[6].text = mGameData.currentLanguageDic["Infinity"];
        needChangeLanguage[7].text = mGameData.currentLanguageDic["Treasure"];
        needChangeLanguage[8].text = mGameData.currentLanguageDic["Exit"];
        needChangeLanguage[9].text = mGameData.currentLanguageDic["Quit Game"];
        needChangeLanguage[10].text = mGameData.currentLanguageDic["Sure"];
        needChangeLanguage[11].text = mGameData.currentLanguageDic["Cancel"];
        PanelManager.instance.uiBattle.ChangeLanguage();
        PanelManager.instance.uiSettlement.ChangeLanguage();
        PanelManager.instance.uIH_BattleResult.ChangeLanguage();
        PanelManager.instance.uIH_Battle.ChangeLanguage();
        PanelManager.instance.uIShopPanel.ChangeLanguage();
    }

    private void InitLanguage()
    {
        // Unity's PlayerPrefs.GetString returns an empty string when the key is missing, so the
        // else branch is the first-launch path: it stores "EN" and uses the English texts. A
        // stored value other than EN or CN leaves currentLanguageDic as it was before ChangeText
        // runs.
        if (PlayerPrefs.GetString("language") != null && !PlayerPrefs.GetString("language").Equals(string.Empty))
        {
            mGameData.language = PlayerPrefs.GetString("language");
            if (mGameData.language.Equals("EN"))
            {
                mGameData.currentLanguageDic = mGameData.languagesENDic;
            }
            else if (mGameData.language.Equals("CN"))
            {
                mGameData.currentLanguageDic = mGameData.languagesCNDic;
            }
            ChangeText();
        }
        else
        {
            mGameData.language = "EN";
            PlayerPrefs.SetString("language", mGameData.language);
            mGameData.currentLanguageDic = mGameData.languagesENDic;
            ChangeText();
        }
    }
    #endregion

    private void OnShopButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.OpenUIShop();
        // Argument 0 selects the shop page, and OnBallButtonClick uses 1 for the ball page.
        PanelManager.instance.uIShopPanel.ShowShopOrBallPanel(0);
    }

    private void OnBallButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.OpenUIShop();
        PanelManager.instance.uIShopPanel.ShowShopOrBallPanel(1);
        PanelManager.instance.uIShopPanel.InitShopHoodle();
    }

    #region 签到
    /// <summary>
    /// Both claim buttons stay disabled and greyed, with the loading image shown, until fresh
    /// network time arrives. ShowCheck runs first with the year, mouth and day already held. Inside
    /// the callback, OnCheckSign and ChangeAwardImage decide again using the newly fetched date.
    /// </summary>
    private void OnSignInButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        CheckButton.interactable = false;
        SignVedioButton.interactable = false;
        checkImage.material.EnableKeyword("IMAGE_GREY_ON");
        singImage.material.EnableKeyword("IMAGE_GREY_ON");
        awardLoading.gameObject.SetActive(true);
        if (!isAutiomative)
        {
            UnityAdsAndAdmob.GameAnalyticsRememberFor20("MainMenu", "Click_Sign");
        }
        ShowCheck();
        signInPanel.gameObject.SetActive(true);
        mGameData.panelList.Add(signInPanel.gameObject);
        signInButtonText.text = mGameData.currentLanguageDic["SignIn"];
        signInButtonText.fontSize = 75;
        GainParaphTimeSign(() =>
        {
            OnCheckSign();
            ChangeAwardImage();
            // When a claim is open, the normal check button is enabled straight away. The video
            // button follows the two JudgeHasVedio callbacks: one enables it and hides the loading
            // image, the other keeps it disabled.
            if (isCanAward)
            {
                UnityAdsAndAdmob._ins.JudgeHasVedio(() =>
                {
                    SignVedioButton.interactable = true;
                    singImage.material.DisableKeyword("IMAGE_GREY_ON");
                    awardLoading.gameObject.SetActive(false);
                }, () =>
                {
                    awardLoading.gameObject.SetActive(true);
                    SignVedioButton.interactable = false;
                    singImage.material.EnableKeyword("IMAGE_GREY_ON");
                });
                CheckButton.interactable = true;
                checkImage.material.DisableKeyword("IMAGE_GREY_ON");
            }
            else
            {
                awardLoading.gameObject.SetActive(false);
                CheckButton.interactable = false;
                SignVedioButton.interactable = false;
                checkImage.material.EnableKeyword("IMAGE_GREY_ON");
                singImage.material.EnableKeyword("IMAGE_GREY_ON");
                // Nothing is left to claim today, so the button label turns into a countdown fed
                // with the fetched hour, min and sec. The font shrinks from 75 to 57 to fit it.
                TimeCountDown.InitTime("GMT ", signInButtonText, hour, min, sec);
                signInButtonText.fontSize = 57;
            }
        });
    }

    private void OnSignInPanelCloseClick()
    {
        // The countdown started in OnSignInButtonClick is stopped here, and isAutiomative is
        // cleared so the next opening counts as a manual click.
        TimeCountDown.CloseTime();
        SoundManager.Instance.PlaySoundAudio("Click");
        isAutiomative = false;
        if (mGameData.panelList.Contains(signInPanel.gameObject))
        {
            mGameData.panelList.Remove(signInPanel.gameObject);
        }
        signInPanel.gameObject.SetActive(false);
    }

    private void OnCheckButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // The reward is picked by CurrentSignInTimes % 7. The first claim ever, at count 0, hits
        // case 0. After that the counter runs 1 to 7 and wraps to 1, so the cases go 1 to 6 and
        // then 0. For example, count 3 gives case 3 and 250 gems, and the counter becomes 4.
        switch (mGameData.CurrentSignInTimes % 7)
        {
            case 0:
                mGameData.CurrentGems += 50;
                OnInOneSingTips(1, ItemSprite[0], 50);
                break;
            case 1:
                DataManager.AddPropNum(0, 1);
                OnInOneSingTips(1, ItemSprite[1], 1);
                break;
            case 2:
                DataManager.AddPropNum(3, 2);
                OnInOneSingTips(1, ItemSprite[4], 2);
                break;
            case 3:
                mGameData.CurrentGems += 250;
                OnInOneSingTips(1, ItemSprite[0], 250);
                break;
            case 4:
                DataManager.AddPropNum(1, 3);
                OnInOneSingTips(1, ItemSprite[3], 3);
                break;
            case 5:
                mGameData.CurrentGems += 350;
                OnInOneSingTips(1, ItemSprite[0], 350);
                break;
            case 6:
                mGameData.CurrentGems += 400;
                DataManager.AddPropNum(0, 1);
                DataManager.AddPropNum(2, 1);
                OnInThreeSingTips(3, ItemSprite[0], ItemSprite[1], ItemSprite[2], 400, 1, 1);
                break;
        }
        UpdateTotalStar();
        mGameData.isSign = true;
        // The stamp is year, month and day joined by '/', so 2024-1-15 becomes "2024/1/15".
        // OnCheckSign and ShowCheck compare against this exact string to decide whether today's
        // reward is already taken.
        mGameData.SignInTimer = year + "/" + mouth + "/" + day;
        // The counter wraps from 7 back to 1, not 0, so the marker lit next is CheckArray[0].
        // After that the seven markers fill again in order.
        if (mGameData.CurrentSignInTimes == 7)
        {
            mGameData.CurrentSignInTimes = 1;
        }
        else
        {
            mGameData.CurrentSignInTimes++;
        }
        isCanAward = false;
        CheckArray[mGameData.CurrentSignInTimes - 1].SetActive(true);
        CheckButton.interactable = false;
        checkImage.material.EnableKeyword("IMAGE_GREY_ON");
        // Only this claim path saves player data right after granting the reward.
        DataManager.SavePlayerDataNormal();
    }

    /// <summary>
    /// The parameter ItemSprite hides the field of the same name. itemNum is the entry count passed
    /// on to OpenUIAwardTip, and ItemNum is the amount shown.
    /// </summary>
    public void OnInOneSingTips(int itemNum, Sprite ItemSprite, int ItemNum)
    {
        Sprite[] sprites = new Sprite[] { ItemSprite };
        int[] nums = new int[] { ItemNum };
        GameController._instance.OpenUIAwardTip(itemNum, sprites, nums);
    }

    public void OnInTwoSingTips(int itemNum, Sprite ItemSprite, Sprite ItemSprite2, int ItemNum, int ItemNum2)
    {
        Sprite[] sprites = new Sprite[] { ItemSprite, ItemSprite2 };
        int[] nums = new int[] { ItemNum, ItemNum2 };
        GameController._instance.OpenUIAwardTip(itemNum, sprites, nums);
    }

    public void OnInThreeSingTips(int itemNum, Sprite ItemSprite, Sprite ItemSprite2, Sprite ItemSprite3, int ItemNum, int ItemNum2, int ItemNum3)
    {
        Sprite[] sprites = new Sprite[] { ItemSprite, ItemSprite2, ItemSprite3 };
        int[] nums = new int[] { ItemNum, ItemNum2, ItemNum3 };
        GameController._instance.OpenUIAwardTip(itemNum, sprites, nums);
    }

    /// <summary>
    /// Takes seven sprite and amount pairs, and itemNum tells OpenUIAwardTip how many entries there
    /// are. ParaphAward passes 7.
    /// </summary>
    public void OnInSixSingTips(int itemNum, Sprite ItemSprite, Sprite ItemSprite2, Sprite ItemSprite3, Sprite ItemSprite4, Sprite ItemSprite5, Sprite ItemSprite6, Sprite ItemSprite7, int ItemNum, int ItemNum2, int ItemNum3, int ItemNum4, int ItemNum5, int ItemNum6, int ItemNum7)
    {
        Sprite[] sprites = new Sprite[] { ItemSprite, ItemSprite2, ItemSprite3, ItemSprite4, ItemSprite5, ItemSprite6, ItemSprite7 };
        int[] nums = new int[] { ItemNum, ItemNum2, ItemNum3, ItemNum4, ItemNum5, ItemNum6, ItemNum7 };
        GameController._instance.OpenUIAwardTip(itemNum, sprites, nums);
    }

    private void OnCheckSign()
    {
        // A null or empty stamp means no sign-in was ever recorded, so a claim is open. A stamp
        // from another day also clears isSign, so ShowSignPanel and the video reward treat today
        // as unsigned.
        if (!string.IsNullOrEmpty(mGameData.SignInTimer))
        {
            if (mGameData.SignInTimer == year + "/" + mouth + "/" + day)
            {
                isCanAward = false;
            }
            else
            {
                isCanAward = true;
                mGameData.isSign = false;
            }
        }
        else
        {
            isCanAward = true;
        }
    }

    /// <summary>
    /// Lights the first CurrentSignInTimes markers. For example, count 3 lights indexes 0, 1 and 2.
    /// On count 6 the award image is hidden; otherwise it shows the reward last taken.
    /// </summary>
    private void ShowCheck()
    {
        if (mGameData.CurrentSignInTimes != 0)
        {
            for (int i = 0; i < mGameData.CurrentSignInTimes; i++)
            {
                CheckArray[i].SetActive(true);
            }
            if (mGameData.CurrentSignInTimes != 6)
            {
                awardImage.gameObject.SetActive(true);
                awardImage.sprite = awardSprite[mGameData.CurrentSignInTimes - 1];
            }
            else
            {
                awardImage.gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < CheckArray.Length; i++)
            {
                CheckArray[i].SetActive(false);
            }
        }
        // The stamp is compared before any fresh fetch has finished, so this uses whatever date
        // the fields held. On a new day, a count of 7 clears every marker, because the next claim
        // wraps the cycle back to day 1.
        if (mGameData.SignInTimer == year + "/" + mouth + "/" + day)
        {
            isCanAward = false;
        }
        else
        {
            isCanAward = true;
            if (mGameData.CurrentSignInTimes == 7)
            {
                for (int i = 0; i < CheckArray.Length; i++)
                {
                    CheckArray[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Count 6 always hides the image. For example, an open claim at count 7 shows awardSprite[0],
    /// and a finished claim at count 3 shows awardSprite[2].
    /// </summary>
    private void ChangeAwardImage()
    {
        if (isCanAward)
        {
            if (mGameData.CurrentSignInTimes != 6)
            {
                awardImage.gameObject.SetActive(true);
                // While a claim is open, the image shows the upcoming reward (index
                // CurrentSignInTimes % 7). After claiming it shows the one just taken (index
                // CurrentSignInTimes - 1).
                awardImage.sprite = awardSprite[mGameData.CurrentSignInTimes % 7];
            }
            else
            {
                awardImage.gameObject.SetActive(false);
            }
        }
        else if (mGameData.CurrentSignInTimes != 6)
        {
            awardImage.gameObject.SetActive(true);
            awardImage.sprite = awardSprite[mGameData.CurrentSignInTimes - 1];
        }
        else
        {
            awardImage.gameObject.SetActive(false);
        }
    }

    public void ShowSignPanel()
    {
        // The panel opens by itself only for a returning player who has not signed today. Both
        // inner branches do the same work, and the second also clears mGameData.first. If today is
        // already signed, the check button is just greyed.
        if (!mGameData.isSign)
        {
            if (!mGameData.isNewplayer)
            {
                isAutiomative = true;
                if (!mGameData.first)
                {
                    ShowCheck();
                    OnSignInButtonClick();
                }
                else
                {
                    ShowCheck();
                    OnSignInButtonClick();
                    mGameData.first = false;
                }
            }
            else
            {
                isAutiomative = false;
            }
        }
        else
        {
            CheckButton.interactable = false;
            checkImage.material.EnableKeyword("IMAGE_GREY_ON");
            isAutiomative = false;
        }
    }

    private void OnSignVedioButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        UnityAdsAndAdmob.GameAnalyticsRememberForVedio("MainMenu_DoubleSignIn");
        // isPlayVedio is set to false just before both tests, so both blocks run on every click
        // and both ad calls are made. signInTimes is captured first, so both callbacks use the
        // count at the moment of the click.
        mGameData.isPlayVedio = false;
        int signInTimes = 0;
        signInTimes = mGameData.CurrentSignInTimes;
        if (!mGameData.isPlayVedio)
        {
            SignVedioButton.interactable = false;
            CheckButton.interactable = false;
            singImage.material.EnableKeyword("IMAGE_GREY_ON");
            checkImage.material.EnableKeyword("IMAGE_GREY_ON");
            UnityAdsAndAdmob._ins.ShowExtraVedio(() =>
            {
                // If today's claim was already made, the counter has moved on, so signInTimes - 1
                // re-grants that day once (multiple 1). Together with the normal claim this makes it
                // double. Otherwise multiple 2 grants the doubled amount here, and CheckVedio records
                // the sign-in itself.
                if (mGameData.isSign)
                {
                    // Worked case: a claim at count 2 moved the counter to 3, so this replays case
                    // 2 and adds 2 more of prop 3. After a wrap from 7 to 1, it replays case 0,
                    // which is 50 gems.
                    CheckVedio(signInTimes - 1, 1);
                    Debug.LogError(signInTimes - 1);
                }
                else
                {
                    CheckVedio(signInTimes, 2);
                }
            }, null, 19);
        }
        if (!mGameData.isPlayVedio)
        {
            UnityAdsAndAdmob._ins.ShowRewardVedio((int state) =>
            {
                // Only state 1 grants the reward. Other states leave the buttons as the click set
                // them, already disabled.
                if (state == 1)
                {
                    if (mGameData.isSign)
                    {
                        CheckVedio(signInTimes - 1, 1);
                    }
                    else
                    {
                        CheckVedio(signInTimes, 2);
                    }
                    CheckButton.interactable = false;
                    SignVedioButton.interactable = false;
                    checkImage.material.EnableKeyword("IMAGE_GREY_ON");
                    singImage.material.EnableKeyword("IMAGE_GREY_ON");
                }
            });
        }
    }

    /// <summary>
    /// Each case grants the same base reward as OnCheckButtonClick, scaled by multiple. For
    /// example, case 5 with multiple 2 adds 700 gems, and case 6 with multiple 1 adds 400 gems plus
    /// one each of props 0 and 2.
    /// </summary>
    private void CheckVedio(int signInTimes, int multiple)
    {
        switch (signInTimes % 7)
        {
            case 0:
                mGameData.CurrentGems += 50 * multiple;
                OnInOneSingTips(1, ItemSprite[0], 50 * multiple);
                break;
            case 1:
                DataManager.AddPropNum(0, multiple);
                OnInOneSingTips(1, ItemSprite[1], multiple);
                break;
            case 2:
                DataManager.AddPropNum(3, 2 * multiple);
                OnInOneSingTips(1, ItemSprite[4], 2 * multiple);
                break;
            case 3:
                mGameData.CurrentGems += 250 * multiple;
                OnInOneSingTips(1, ItemSprite[0], 250 * multiple);
                break;
            case 4:
                DataManager.AddPropNum(1, 3 * multiple);
                OnInOneSingTips(1, ItemSprite[3], 3 * multiple);
                break;
            case 5:
                mGameData.CurrentGems += 350 * multiple;
                OnInOneSingTips(1, ItemSprite[0], 350 * multiple);
                break;
            case 6:
                mGameData.CurrentGems += 400 * multiple;
                DataManager.AddPropNum(0, multiple);
                DataManager.AddPropNum(2, multiple);
                OnInThreeSingTips(3, ItemSprite[0], ItemSprite[1], ItemSprite[2], 400 * multiple, multiple, multiple);
                break;
        }
        UpdateTotalStar();
        // Only the doubled path (multiple 2) counts as today's sign-in. The single top-up for an
        // already signed day must not advance the cycle again.
        if (multiple == 2)
        {
            mGameData.isSign = true;
            mGameData.SignInTimer = year + "/" + mouth + "/" + day;
            if (mGameData.CurrentSignInTimes == 7)
            {
                mGameData.CurrentSignInTimes = 1;
            }
            else
            {
                mGameData.CurrentSignInTimes++;
            }
            isCanAward = false;
            CheckArray[mGameData.CurrentSignInTimes - 1].SetActive(true);
        }
    }
    #endregion

    /// <summary>
    /// starText shows mGameData.TotalScore and userDiamond shows the gem count. It is called after
    /// every reward so the top bar matches the data.
    /// </summary>
    public void UpdateTotalStar()
    {
        starText.text = mGameData.TotalScore.ToString();
        userDiamond.text = mGameData.CurrentGems.ToString();
    }

    public void ShowH_BallEffect()
    {
        // Nothing changes while mGameData.first is true, and the glow starts hidden from Start.
        // Otherwise the glow is shown until isAward is true.
        if (!mGameData.first)
        {
            if (mGameData.isAward)
            {
                h_BallEffectObj.SetActive(false);
            }
            else
            {
                h_BallEffectObj.SetActive(true);
            }
        }
    }

    #region 会员与网络时间
    public void GainParaphTime(CommonWorkFlow.Callback _callback)
    {
        // Does nothing when Paragraph is null or empty, including skipping the callback. Of the
        // three delegates, the first opens the web-loading panel in checking mode. The second
        // parses the date, saves and then runs the callback. The third closes the current panel
        // twice and clears the banner and membership flags.
        if (mGameData.Paragraph != string.Empty && mGameData.Paragraph != null)
        {
            GameController._instance._webRequestMonitor.GetGMTUniversalTime(() =>
            {
                GameController._instance.OpenUIWebLoading();
                GameController._instance.pm.uIWebLoading.NetWordChecking(true);
            }, (string dateStr) =>
            {
                SplitTime(dateStr);
                if (isFirst)
                {
                    isFirst = false;
                    // ParagraphDateTime is joined with commas, not slashes. For example, 2024, 3,
                    // 5, 14, 2, 9 becomes "2024,3,5,14,2,9". JudgeFreeDay splits it on ',' and
                    // reads the year, month and day parts.
                    mGameData.ParagraphDateTime = year + "," + mouth + "," + day + "," + hour + "," + min + "," + sec;
                }
                DataManager.SavePlayerDataNormal();
                GameController._instance.pm.uIWebLoading.NetWordChecking(false);
                if (_callback != null)
                {
                    _callback();
                }
            }, () =>
            {
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.pm.CloseCurrentPanel();
                isOpenBanner = false;
                mGameData.OnMemberPanel = false;
            });
        }
    }

    /// <summary>
    /// A plain refresh with no loading panel and no failure handling. It only updates the time
    /// fields and saves.
    /// </summary>
    public void GainParaphTime()
    {
        GameController._instance._webRequestMonitor.GetGMTUniversalTime(null, (string dateStr) =>
        {
            SplitTime(dateStr);
            DataManager.SavePlayerDataNormal();
        }, null);
    }

    /// <summary>
    /// Same as the plain refresh, but runs cb once the fields hold the new date.
    /// OnSignInButtonClick relies on this so it can judge the claim against the current day.
    /// </summary>
    public void GainParaphTimeSign(CommonWorkFlow.Callback cb)
    {
        GameController._instance._webRequestMonitor.GetGMTUniversalTime(null, (string dateStr) =>
        {
            SplitTime(dateStr);
            DataManager.SavePlayerDataNormal();
            if (cb != null)
            {
                cb();
            }
        }, null);
    }

    /// <summary>
    /// If today's stamp differs from ParagraphTimeStr, a membership reward is available. On the
    /// same day, the member panel works out its remaining time instead, and no reward is offered.
    /// </summary>
    public void ShowMemberPanel()
    {
        PanelManager.instance.uiMain._uiMemberParaph.UdaptePanel();
        timeStr = year + "/" + mouth + "/" + day;
        if (timeStr != mGameData.ParagraphTimeStr)
        {
            mGameData.hasReward = true;
        }
        else
        {
            _uiMemberParaph._memberPanel.CaluateTime();
            mGameData.hasReward = false;
        }
    }

    /// <summary>
    /// Expects at least six integers separated by '/'. For example, "2024/3/5/14/2/9" gives year
    /// 2024, mouth 3, day 5, hour 14, min 2 and sec 9. Fewer parts throw IndexOutOfRangeException,
    /// and a non-numeric part makes int.Parse throw.
    /// </summary>
    private void SplitTime(string dateTime)
    {
        string[] parts = dateTime.Split('/');
        year = int.Parse(parts[0]);
        mouth = int.Parse(parts[1]);
        day = int.Parse(parts[2]);
        hour = int.Parse(parts[3]);
        min = int.Parse(parts[4]);
        sec = int.Parse(parts[5]);
    }

    /// <summary>
    /// Clears hasReward first, then adds 200 gems and one each of props 0 to 4. The award tip pairs
    /// the sprites and amounts exactly as they are passed, reading ItemSprite up to index 5.
    /// </summary>
    public void ParaphAward()
    {
        mGameData.hasReward = false;
        mGameData.CurrentGems += 200;
        for (int i = 0; i < 5; i++)
        {
            DataManager.AddPropNum(i, 1);
        }
        PanelManager.instance.uiMain.UpdateTotalStar();
        OnInSixSingTips(7, ItemSprite[0], ItemSprite[1], ItemSprite[2], ItemSprite[3], ItemSprite[4], ItemSprite[4], ItemSprite[5], 200, 1, 1, 1, 0, 1, 1);
    }
    #endregion

    private void Update()
    {
        // Requests the banner once, when no membership panel is up and hasBanner is 1. Setting
        // isOpenBanner stops the request from repeating on every later frame.
        if (!mGameData.OnMemberPanel && !isOpenBanner && UnityAdsAndAdmob._ins.hasBanner == 1)
        {
            Debug.LogError(isOpenBanner + "Banner");
            isOpenBanner = true;
            UnityAdsAndAdmob._ins.ShowExtraBanner(0);
        }
        if (mGameData.Paragraph != string.Empty && mGameData.Paragraph != null)
        {
            // Adds up frame time. Once it passes 300 seconds it resets and refetches network time,
            // so while membership data exists the date fields are at most about five minutes old.
            caculateTime += Time.deltaTime;
            if (caculateTime > 300f)
            {
                caculateTime = 0f;
                GainParaphTime();
            }
        }
    }

    /// <summary>
    /// Runs only when trial days remain. It compares the stored ParagraphDateTime, read as year,
    /// month and day at indexes 0 to 2, with the current year, mouth and day. Depending on the
    /// case, it sets, reduces or zeroes freeTrailDays.
    /// </summary>
    public void JudgeFreeDay()
    {
        if (mGameData.freeTrailDays > 0)
        {
            string[] dateParts = mGameData.ParagraphDateTime.Split(',');
            string dayStr = dateParts[2];
            int lastDay = int.Parse(dateParts[2]);
            int lastMonth = int.Parse(dateParts[1]);
            int lastYear = int.Parse(dateParts[0]);
            if (lastYear == year)
            {
                if (lastMonth == mouth)
                {
                    // Same month: the value becomes the day difference. For example, stored day 5
                    // and current day 9 give 4.
                    mGameData.freeTrailDays = day - int.Parse(dayStr);
                }
                else if (lastMonth - mouth == 1)
                {
                    // This branch needs the stored month to be exactly one more than the current
                    // month. It then accepts only a day difference in a narrow window that depends
                    // on the current month and, for February, on whether the stored year is a
                    // Gregorian leap year. Inside the window the current day is subtracted;
                    // outside it the value drops to 0.
                    if (mouth == 2)
                    {
                        if (lastYear % 4 == 0 && lastYear % 100 != 0 || lastYear % 400 == 0)
                        {
                            // Worked case: stored 2024,3,29 with current month 2 and day 2 gives a
                            // difference of -27. 2024 passes the leap test, so this subtracts 2.
                            if (day - lastDay == -28 || day - lastDay == -27 || day - lastDay == -26)
                            {
                                mGameData.freeTrailDays -= day;
                            }
                            else
                            {
                                mGameData.freeTrailDays = 0;
                            }
                        }
                        else if (day - lastDay == -27 || day - lastDay == -26 || day - lastDay == -25)
                        {
                            mGameData.freeTrailDays -= day;
                        }
                        else
                        {
                            mGameData.freeTrailDays = 0;
                        }
                    }
                    else if (mouth == 1 || mouth == 3 || mouth == 5 || mouth == 7 || mouth == 8 || mouth == 10 || mouth == 12)
                    {
                        if (day - lastDay == -30 || day - lastDay == -29 || day - lastDay == -28)
                        {
                            mGameData.freeTrailDays -= day;
                        }
                        else
                        {
                            mGameData.freeTrailDays = 0;
                        }
                    }
                    else if (mouth == 4 || mouth == 6 || mouth == 9 || mouth == 11)
                    {
                        if (day - lastDay == -29 || day - lastDay == -28 || day - lastDay == -27)
                        {
                            mGameData.freeTrailDays -= day;
                        }
                        else
                        {
                            mGameData.freeTrailDays = 0;
                        }
                    }
                }
                else
                {
                    // Any other month gap in the same year zeroes the remaining trial days.
                    mGameData.freeTrailDays = 0;
                }
            }
            else
            {
                // Different year: the stored year must be exactly one more than the current year,
                // and the day difference must be between -30 and -28. Then the current day is
                // subtracted; otherwise the value drops to 0.
                if (lastYear - year == 1 && (day - lastDay == -30 || day - lastDay == -29 || day - lastDay == -28))
                {
                    mGameData.freeTrailDays -= day;
                }
                else
                {
                    mGameData.freeTrailDays = 0;
                }
            }
        }
    }
}
