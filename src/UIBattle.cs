/*
 * Drives the in-battle HUD of a ball-shooting level. It finds its widgets by hierarchy path in
 * Awake and Start, wires their click handlers, and passes taps on to
 * GameController._instance.mapRoot and its shootGun. A level begins in ShowPreview, which opens
 * the preview panel and, after a short scheduled delay, has mapRoot play the preview.
 * OnPreviewOKButtonClick closes the preview, grants any bonus balls and starts play. The prop
 * buttons spend an owned prop from mGameData.DBPropNums, else pay 200 gems, else open the shop;
 * Update keeps the star row in step with the score and closes the aiming slider once shooting
 * starts.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Battle screen view. Awake must run before ChangeDarkOrLight, ShowPreview or
/// OnPreviewOKButtonClick, because those use the tip, score and preview references it fills in.
/// Start fills in the prop, bottom-bar and ads buttons that the click handlers, ShowPropCount and
/// ShowBottmBar need.
/// </summary>
public class UIBattle : BaseView
{
    /// <summary>
    /// Shows the remaining ball count. ShowBallCount looks it up again by path on every call rather
    /// than relying on the value Awake stored.
    /// </summary>
    private Text ballCountText;
    private Button propButton;
    private Button stopButton;
    /// <summary>
    /// Close button of propPanel, wired to OnPropCloseButtonClick.
    /// </summary>
    private Button propClseButton;
    /// <summary>
    /// The Image inside DropDown; tapping it recycles the balls through mapRoot.RecyclingBall.
    /// </summary>
    private Button collectBallButton;
    private Button earthquakeButton;
    private Button addBallButton;
    private Button destroyButton;
    private Button flashButton;
    private Button fixationButton;
    /// <summary>
    /// Confirms the preview and starts the round through OnPreviewOKButtonClick.
    /// </summary>
    private Button previewOKButton;
    /// <summary>
    /// Watches a video for 5 extra balls from the preview panel; it is disabled and greyed once
    /// bonus balls are pending or a reward has been granted.
    /// </summary>
    public Button addBallpreviewButton;
    /// <summary>
    /// Its material's IMAGE_GREY_ON keyword is switched on together with the preview button being
    /// disabled, and off when it is enabled again.
    /// </summary>
    public Image  addBallChildImage;
    public Image  addBallImage;
    /// <summary>
    /// This button and PreviewNOADSButton are always enabled or disabled together, both share
    /// OnNOADSButtonClick, and both are handed to NoAdsForPanel as a pair.
    /// </summary>
    private Button NOADSButton;
    private Button PreviewNOADSButton;
    private Button dayOrNight;
    private Button dropDownButton;
    /// <summary>
    /// Opens the movingCtrl slider in place of the prop bar; see OnMoveCtrlButtonCilck.
    /// </summary>
    private Button moveCtrlButton;
    private Button moveCtrlExitButton;

    /// <summary>
    /// Aiming slider inside movngCtrl. Its range is set by StartScrollButton, and UpdateScroll
    /// turns its value into shootGun.MoveCtrlPos.
    /// </summary>
    [HideInInspector]public Slider scrollButton;
    private ShootGun mShootGun;
    /// <summary>
    /// Set to true by DownScrollButton and cleared by ExitScrollButton, or by Update when shooting
    /// starts while the slider panel is open.
    /// </summary>
    public bool isDragScroll;

    /// <summary>
    /// Star progress bar. It is found only in ReStarScroll, so that method must run before
    /// ShowStarScroll.
    /// </summary>
    private Slider battleScoreSlider;



    /// <summary>
    /// Single icon passed to OpenUIAwardTip when the 5-ball video reward is granted.
    /// </summary>
    public Sprite addBallPreviewImage;
    private Image earthquakeImage;
    /// <summary>
    /// Each prop has a Diamond icon like this one. It is shown when none of that prop is owned, and
    /// the Count text then shows the gem price of 200.
    /// </summary>
    private Image destroyImage;
    private Image dontdestroyImage;
    private Image flashImage;
    private Image fixationImage;
    public Image preViewImageBG;
    private Image propLevelImage;
    private Image propChineseImage;
    private Animator newPlayerTip;
    private Image newPlayerTipImage;
    private Text newPlyaerTipText;
    private Text currentScore;
    private Text earthquakeText;
    private Text addBallText;
    private Text destroyText;
    private Text flashText;
    private Text fixationText;

    /// <summary>
    /// Index 0 to 3 are filled by ChangeLanguage with the Preview, PreviewOK, Prop and Recover
    /// strings, so the array needs at least four entries.
    /// </summary>
    public Text[] needChangeLanguage;

    private GameObject propPanel;
    private GameObject previewPanel;
    public GameObject movngCtrl;
    private GameObject dropDown;
    private GameObject bottomProp;
    /// <summary>
    /// Star icons in ascending order: index 0 is the one-star icon and index 2 the three-star icon.
    /// Jugde and ReStarScroll index up to 2, so three entries are expected.
    /// </summary>
    public GameObject[] stars;

    private Sprite originSprite;

    /// <summary>
    /// Set to true once the preview has been confirmed. After that ShowBallCount ignores the
    /// position passed in and uses a fixed position.
    /// </summary>
    public bool isFirst = false;
    /// <summary>
    /// Its localPosition is handed to mapRoot.ShowPreview as the preview's reference point.
    /// </summary>
    private Transform point;
    /// <summary>
    /// Shifted 25 units to the right in Awake on a 1440x2880 screen.
    /// </summary>
    public RectTransform[] topPanel;
    public RectTransform bottomPanel;
    /// <summary>
    /// Height profile for the aiming slider. StartScrollButton rebuilds it as a peak of 2 at the
    /// slider midpoint that falls to 1 at both ends.
    /// </summary>
    public AnimationCurve Curve;
    private Image TopBg;
    private Image BomBg;
    private GameObject dayImage;
    private GameObject nightImage;
    private RectTransform previewBG;
    /// <summary>
    /// Tip sprite used for the dark theme; originNewPlayerSprite is the one used for the light
    /// theme.
    /// </summary>
    private Sprite newPlayerTipSprite;
    private Sprite originNewPlayerSprite;

    public bool isBack = true;

    public bool scrollValueCheang = false;

    private InitAdvertiseSize size;
    public Image remainImage;
    public GameObject loadingImage;

    /// <summary>
    /// Screen class computed when the object is created. ChangePreview reads this field, while
    /// Awake computes its own local copy.
    /// </summary>
    private ResolutionType type = DeviceUtil.ScreenType();

    /// <summary>
    /// The empty branch leaves the two no-ads buttons as they are when both isNoADS and isADSShow
    /// are true; any other combination disables both. Before Start has run, NOADSButton is still
    /// null and nothing changes.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();

        if (UnityAdsAndAdmob.isNoADS && UnityAdsAndAdmob.isADSShow)
        {
        }
        else
        {
            if (NOADSButton != null)
            {
                NOADSButton.interactable       = false;
                PreviewNOADSButton.interactable = false;
            }
        }
    }

    public override void OnExit()
    {
        // The view's GameObject is hidden before the base exit logic runs.
        gameObject.SetActive(false);
        base.OnExit();
    }

    /// <summary>
    /// Applies the light or dark palette to the HUD, to mapRoot's queue mesh and level text, and to
    /// the main camera. PlayerPrefs "DarkOrLight" equal to 0 selects light; any other value selects
    /// dark and is written back as 1, so a stored 2 becomes 1. The method only reads the
    /// preference; OnChangeDayOrNight is the one that flips it.
    /// </summary>
    private void ChangeDarkOrLight()
    {
        if (PlayerPrefs.GetInt("DarkOrLight") == 0) //明亮模式
        {
            TopBg.color = HexColor.HexToColor("3F5688FF");
            BomBg.color = HexColor.HexToColor("3F5688FF");
            GameController._instance.mapRoot.QueueObj.GetComponent<MeshRenderer>().material.color = HexColor.HexToColor("0B2F49FF");
            Camera.main.backgroundColor                                                          = HexColor.HexToColor("546DA3FF");
            // The Sun and Night children of the DayOrNight button show the active theme: Sun is
            // shown for light.
            nightImage.SetActive(false);
            dayImage.SetActive(true);
            newPlayerTipImage.sprite = originNewPlayerSprite;
            newPlyaerTipText.color   = HexColor.HexToColor("FFFFFFFF");
            ballCountText.color      = HexColor.HexToColor("FFFFFFFF");
            currentScore.color       = HexColor.HexToColor("7FA4F0FF");
            GameController._instance.mapRoot.levelText.color = HexColor.HexToColor("36587DFF");
            PlayerPrefs.SetInt("DarkOrLight", 0);
        }
        else //暗黑模式
        {
            TopBg.color = HexColor.HexToColor("3E5285FF");
            BomBg.color = HexColor.HexToColor("3E5285FF");
            newPlayerTipImage.sprite = newPlayerTipSprite;
            GameController._instance.mapRoot.QueueObj.GetComponent<MeshRenderer>().material.color = HexColor.HexToColor("F1E6B9FF");
            Camera.main.backgroundColor = HexColor.HexToColor("3E5285FF");
            nightImage.SetActive(true);
            dayImage.SetActive(false);
            newPlyaerTipText.color = HexColor.HexToColor("0C2E48FF");
            ballCountText.color    = HexColor.HexToColor("0C2E48FF");
            currentScore.color     = HexColor.HexToColor("FFFFFFFF");
            GameController._instance.mapRoot.levelText.color = HexColor.HexToColor("D6BFA8FF");
            PlayerPrefs.SetInt("DarkOrLight", 1);
        }
    }

    /// <summary>
    /// Fits the top and bottom panels to particular screens, then caches the widgets used by the
    /// theme, score and preview code. On an iPhone X class screen the positions change only at
    /// exactly 1125x2436. The 1440x2880 check does not depend on the screen class. Both tip sprites
    /// are loaded from Resources so ChangeDarkOrLight can swap them later.
    /// </summary>
    private void Awake()
    {
        Transform topTransform    = transform.Find("TopPlane");
        Transform bottomTransform = transform.Find("BottomPlane");
        ResolutionType type       = DeviceUtil.ScreenType();
        if (type == ResolutionType.Screen_Large_IphoneX)//比如你可以根据手机用户手机屏幕分辨率适配控件
        {
            if (Screen.width == 1125 && Screen.height == 2436)
            {
                // These are world-space positions set through Transform.position, not anchored UI
                // offsets.
                topTransform.position = new Vector2(0, -1160);
                bottomTransform.position = new Vector2(0, 279);
            }
        }
        if (type == ResolutionType.Screen_Large_Ipad)
        {
            topTransform.position = new Vector2(0, -995);
        }

        if (Screen.width == 1440 && Screen.height == 2880)
        {
            for (int i = 0; i < topPanel.Length; i++)
            {
                topPanel[i].anchoredPosition = new Vector2(topPanel[i].anchoredPosition.x + 25f, topPanel[i].anchoredPosition.y); 
            }
            // The bottom bar is scaled to 90% on this resolution, while the top panels are only
            // shifted.
            bottomPanel.gameObject.transform.localScale = new Vector3(0.9f, 0.9f, 1);
        }

        newPlayerTipSprite = Resources.Load<Sprite>("Prefab/Textures/NewPlayerGuidelight 1");
        originNewPlayerSprite = Resources.Load<Sprite>("Prefab/Textures/NewPlayerGuide 1");
        newPlayerTipImage  = transform.Find("NewPlayerTip").GetComponent<Image>();
        ballCountText      = transform.Find("BallCountText").GetComponent<Text>();
        newPlyaerTipText   = newPlayerTipImage.transform.Find("Text").GetComponent<Text>();
        currentScore       = transform.Find("TopPlane/BG/TitleScore").GetComponent<Text>();
        TopBg              = transform.Find("TopPlane/Image").GetComponent<Image>();
        BomBg              = transform.Find("BottomPlane/Image").GetComponent<Image>();
        previewOKButton    = transform.Find("PerviewPlane/Perview/BG/Button").GetComponent<Button>();
        addBallpreviewButton = transform.Find("PerviewPlane/Perview/BG/AddBallButton").GetComponent<Button>();
        dayOrNight           = transform.Find("TopPlane/BG/DayOrNight").GetComponent<Button>();
        dayImage             = dayOrNight.transform.Find("Sun").gameObject;
        nightImage           = dayOrNight.transform.Find("Night").gameObject;
        point                = transform.Find("PerviewPlane/point");
        previewBG            = transform.Find("PerviewPlane/Perview/BG").GetComponent<RectTransform>();
        previewPanel       = transform.Find("PerviewPlane").gameObject;
        newPlayerTip       = transform.Find("NewPlayerTip").GetComponent<Animator>();
        newPlyaerTipText   = newPlayerTip.transform.Find("Text").GetComponent<Text>();
    }

    /// <summary>
    /// Completes the widget lookup and wires every button. Runs after Awake, and mShootGun must be
    /// assigned here before Update first uses it. ShowBottmBar(1) needs bottomProp and dropDown, so
    /// it runs only after both have been found.
    /// </summary>
    private void Start()
    {
        mShootGun = GameController._instance.mapRoot.shootGun;
        propButton              = transform.Find("TopPlane/BG/prop").GetComponent<Button>();
        stopButton              = transform.Find("TopPlane/BG/Stop").GetComponent<Button>();
        propPanel             = transform.Find("PropInfor").gameObject;
        propClseButton        = transform.Find("PropInfor/Close").GetComponent<Button>();
        movngCtrl             = transform.Find("BottomPlane/BG/MovngCtrl").gameObject;
        dropDown              = transform.Find("BottomPlane/BG/DropDown").gameObject;
        bottomProp            = transform.Find("BottomPlane/BG/BottomProp").gameObject;
        earthquakeText        = bottomProp.transform.Find("Prop/Earthquake/Count").GetComponent<Text>();
        addBallText           = bottomProp.transform.Find("Prop/AddBall/Count").GetComponent<Text>();
        destroyText           = bottomProp.transform.Find("Prop/Destroy/Count").GetComponent<Text>();
        flashText             = bottomProp.transform.Find("Prop/Flash/Count").GetComponent<Text>();
        fixationText          = bottomProp.transform.Find("Prop/Fixation/Count").GetComponent<Text>();

        earthquakeImage       = bottomProp.transform.Find("Prop/Earthquake/Diamond").GetComponent<Image>();
        addBallImage          = bottomProp.transform.Find("Prop/AddBall/Diamond").GetComponent<Image>();
        destroyImage          = bottomProp.transform.Find("Prop/Destroy/Diamond").GetComponent<Image>();
        dontdestroyImage      = bottomProp.transform.Find("Prop/Destroy/Forbid").GetComponent<Image>();
        flashImage            = bottomProp.transform.Find("Prop/Flash/Diamond").GetComponent<Image>();
        fixationImage         = bottomProp.transform.Find("Prop/Fixation/Diamond").GetComponent<Image>();

        earthquakeButton      = bottomProp.transform.Find("Prop/Earthquake").GetComponent<Button>();
        addBallButton         = bottomProp.transform.Find("Prop/AddBall").GetComponent<Button>();
        destroyButton         = bottomProp.transform.Find("Prop/Destroy").GetComponent<Button>();
        flashButton           = bottomProp.transform.Find("Prop/Flash").GetComponent<Button> ();
        fixationButton        = bottomProp.transform.Find("Prop/Fixation").GetComponent<Button>();

        collectBallButton     = transform.Find("BottomPlane/BG/DropDown/Image").GetComponent<Button>();

        NOADSButton           = transform.Find("BottomPlane/NOADSButton").GetComponent<Button>();
        PreviewNOADSButton    = transform.Find("PerviewPlane/NOADSButton").GetComponent<Button>();
        dropDownButton        = dropDown.transform.Find("Destroy").GetComponent<Button>();
        moveCtrlButton        = bottomProp.transform.Find("MoveCtrlButton").GetComponent<Button>();
        moveCtrlExitButton    = transform.Find("BottomPlane/BG/MovngCtrl/MoveCtrlExitButton").GetComponent<Button>();

        scrollButton        = movngCtrl.transform.Find("Slider").GetComponent<Slider>();

        originSprite         = Resources.Load<Sprite>("Prefab/Textures/4_Gift");
        ShowBottmBar(1);



        propButton.onClick.AddListener(OnPropButtonClick);
        stopButton.onClick.AddListener(OnStopButtonClick);
        propClseButton.onClick.AddListener(OnPropCloseButtonClick);
        collectBallButton.onClick.AddListener(OnCollectBallButton);
        earthquakeButton.onClick.AddListener(OnEarthquakeButtonClick);
        addBallButton.onClick.AddListener(OnAddBallButtonClick);
        destroyButton.onClick.AddListener(OnDestroyButtonClick);
        flashButton.onClick.AddListener(OnFlashButtonClick);
        fixationButton.onClick.AddListener(OnFixationButtonClick);
        moveCtrlButton.onClick.AddListener(OnMoveCtrlButtonCilck);
        addBallpreviewButton.onClick.AddListener(OnAddBallPreviewClick);
        previewOKButton.onClick.AddListener(OnPreviewOKButtonClick);
        // Leaving move control brings back the prop bar and ends shootGun's move-control mode;
        // this undoes OnMoveCtrlButtonCilck.
        moveCtrlExitButton.onClick.AddListener(() =>
        {
            movngCtrl.SetActive(false);
            bottomProp.SetActive(true);
            mShootGun.IsMoveCtrl = false;
        });
        NOADSButton.onClick.AddListener(OnNOADSButtonClick);
        PreviewNOADSButton.onClick.AddListener(OnNOADSButtonClick);
        dayOrNight.onClick.AddListener(OnChangeDayOrNight);
        dropDownButton.onClick.AddListener(OnDropDownButtonClick);
        // Only one touch is delivered at a time during battle.
        Input.multiTouchEnabled = false;

        size = UnityAdsAndAdmob._ins._advertisementsSize;

        // Same rule as OnEnter: the no-ads buttons stay usable only when both isADSShow and
        // isNoADS are true.
        if (!UnityAdsAndAdmob.isADSShow || !UnityAdsAndAdmob.isNoADS)
        {
            NOADSButton.interactable = false;
            PreviewNOADSButton.interactable = false;
        }
    }

    /// <summary>
    /// Grants 5 bonus balls for watching a video from the preview panel. The balls are not added
    /// here. currentPlusCount is raised and awardLevel is tagged with the current level, and
    /// OnPreviewOKButtonClick later adds them only if that level still matches.
    /// </summary>
    private void OnAddBallPreviewClick()
    {
        mGameData.isPlayVedio = false;
        UnityAdsAndAdmob.GameAnalyticsRememberForVedio("Gaming_Preview_Add5Ball");
        //试玩
        if (!mGameData.isPlayVedio) //主动播放视频
        {
            // The remaining-time display on remainImage is stopped before the video is requested.
            VedioTimeController.StopRemain(remainImage);
            // The trailing 15 is passed through to ShowExtraVedio. The success callback adds 5 to
            // currentPlusCount, shows an award tip with one icon and a count of 5, records the
            // level, and resets awardBallCount to 0.
            UnityAdsAndAdmob._ins.ShowExtraVedio(() =>
            {
                mGameData.currentPlusCount += 5;
                mGameData.awardLevel        = mGameData.currentLevel;
                Sprite[] img = { addBallPreviewImage, };
                int[]    counts = { 5, };
                GameController._instance.OpenUIAwardTip(1, img, counts);
                mGameData.awardBallLevel = mGameData.currentLevel;
                mGameData.awardBallCount = 0;
            }, null, 15);
        }
        //适配
        if (!mGameData.isPlayVedio)
        {
            // The reward callback grants the balls only when state is 1. Unlike the extra-video
            // path, it also disables and greys the preview add-ball button.
            UnityAdsAndAdmob._ins.ShowRewardVedio((state) =>
            {
                if (state == 1)
                {
                    mGameData.currentPlusCount += 5;
                    addBallpreviewButton.interactable = false;
                    addBallChildImage.material.EnableKeyword("IMAGE_GREY_ON");
                    mGameData.awardLevel               = mGameData.currentLevel;
                    Sprite[] img                       = { addBallPreviewImage, };
                    int[]    counts                    = { 5, };
                    GameController._instance.OpenUIAwardTip(1, img, counts);
                    mGameData.awardBallLevel = mGameData.currentLevel;
                    mGameData.awardBallCount = 0;
                }
            });
        }
    }

    /// <summary>
    /// Refreshes the stars every frame. If shootGun starts shooting while the aiming slider panel
    /// is open, the panel is closed and move control and dragging are switched off.
    /// </summary>
    private void Update()
    {
        Jugde(); //preview界面
        if (mShootGun.isShooting && movngCtrl.activeSelf == true)
        {
            mShootGun.IsMoveCtrl = false;
            movngCtrl.SetActive(false);
            isDragScroll = false;
        }
    }

    /// <summary>
    /// Maps the slider value to the aim point: x is the value, y is 1.1 times the curve. With the
    /// curve from StartScrollButton, the midpoint gives y = 1.1 × 2 = 2.2 and either end gives 1.1.
    /// </summary>
    public void UpdateScroll()
    {
        mShootGun.MoveCtrlPos = new Vector2(scrollButton.value, 1.1f * Curve.Evaluate(scrollButton.value));
    }

    public void DownScrollButton()
    {
        isDragScroll = true;
    }

    /// <summary>
    /// Ends a drag and has shootGun reset its aiming line.
    /// </summary>
    public void ExitScrollButton()
    {
        isDragScroll = false;
        mShootGun.ResetLineRender();
    }

    /// <summary>
    /// Centres the slider on shootGun.sOrigin.x with a span of ±3 and builds the matching curve.
    /// For example, sOrigin.x = 1 gives min -2, max 4 and value 1, with curve keys (-2,1), (1,2)
    /// and (4,1).
    /// </summary>
    public void StartScrollButton()
    {
        // The range is rebuilt while the handle is off the midpoint of the current range, or the
        // range is no longer centred on sOrigin.
        if (scrollButton.value != (scrollButton.minValue + scrollButton.maxValue) / 2 || scrollButton.minValue != mShootGun.sOrigin.x - 3f)
        {
            scrollButton.minValue = mShootGun.sOrigin.x - 3f;
            scrollButton.maxValue = mShootGun.sOrigin.x + 3f;
            scrollButton.value = (scrollButton.minValue + scrollButton.maxValue) / 2;

            Curve = new AnimationCurve();
            Curve.AddKey(scrollButton.minValue, 1);
            Curve.AddKey(scrollButton.value, 2);
            Curve.AddKey(scrollButton.maxValue, 1);
        }
    }

    /// <summary>
    /// Logs the remove-ads event, then passes both no-ads buttons to NoAdsForPanel together.
    /// </summary>
    private void OnNOADSButtonClick()
    {
        UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Gaming_RemoveADS","Preview");
        Button[] buttons = { NOADSButton, PreviewNOADSButton, };
        UnityAdsAndAdmob.NoAdsForPanel(buttons);
    }

    /// <summary>
    /// Flips the stored theme between 0 and 1, then applies it. A stored value other than 0 or 1
    /// counts as dark and is flipped to light.
    /// </summary>
    private void OnChangeDayOrNight()
    {
        if (PlayerPrefs.GetInt("DarkOrLight") == 0)
        {
            PlayerPrefs.SetInt("DarkOrLight", 1);
        }
        else
        {
            PlayerPrefs.SetInt("DarkOrLight", 0);
        }

        ChangeDarkOrLight();
    }

    /// <summary>
    /// Destroy action on the drop-down bar. It uses prop key "2" and the same counter text as
    /// OnDestroyButtonClick, so both buttons keep one count.
    /// </summary>
    private void OnDropDownButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // When none of prop "2" is owned, this button charges 200 gems, as the Destroy button does.
        if (mGameData.DBPropNums["2"] != 0)
        {
            // One prop is deducted before the layer is cleared, so the count read next is already
            // the new one.
            DataManager.CaculatingPropNum(2, 1);
            GameController._instance.mapRoot.CleanAlayerOfChunk();

            if (mGameData.DBPropNums["2"] == 0)
            {
                // With the last prop used, the diamond icon and the 200-gem price replace the
                // count.
                destroyImage.gameObject.SetActive(true);
                destroyText.text = 200.ToString();
            }
            else
            {
                destroyText.text = mGameData.DBPropNums["2"].ToString();
            }
        }
        else
        {
            if (mGameData.CurrentGems >= 200)
            {
                mGameData.CurrentGems -= 200;
                GameController._instance.mapRoot.CleanAlayerOfChunk();
            }
            else
            {
                // Unlike the other prop buttons, this path leaves battle and freezes time before
                // it opens the shop.
                mGameData.OnBattle = false;
                Time.timeScale = 0;
                GameController._instance.OpenUIShop();
                PanelManager.instance.uIShopPanel.OpenShopInBattle();
            }
        }
    }


    /// <summary>
    /// Shows 0 to 3 stars by comparing CurrentScore with the oneStar, twoStar and threeStar
    /// thresholds, only in LevelBattle mode. Each branch checks whether its highest star is already
    /// showing, so the star sound plays once per threshold crossed and not every frame. A score
    /// below oneStar hides all stars.
    /// </summary>
    private void Jugde()
    {
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            if (mGameData.CurrentScore < mGameData.oneStar)
            {
                for (int i = 0; i < stars.Length; i++)
                {
                    stars[i].SetActive(false);
                }
            }
            if (mGameData.CurrentScore >= mGameData.oneStar
                      && mGameData.CurrentScore < mGameData.twoStar
                      && stars[0].activeSelf == false)
            {
                SoundManager.Instance.PlayStarAudio();
                // Entering the one-star band also hides stars 1 and 2, so the display can drop
                // back down if the score falls.
                stars[2].SetActive(false);
                stars[1].SetActive(false);
                stars[0].SetActive(true);
            }
            else if (mGameData.CurrentScore >= mGameData.twoStar
                                     && mGameData.CurrentScore < mGameData.threeStar
                                     && stars[1].activeSelf == false)
            {
                SoundManager.Instance.PlayStarAudio();
                stars[0].SetActive(true);
                stars[1].SetActive(true);
                stars[2].SetActive(false);
            }
            else if (mGameData.CurrentScore >= mGameData.threeStar && stars[2].activeSelf == false)
            {
                SoundManager.Instance.PlayStarAudio();
                // All entries in stars are shown at three stars.
                for (int i = 0; i < stars.Length; i++)
                {
                    stars[i].SetActive(true);
                }
            }
        }
    }


    /// <summary>
    /// 计算进度条
    /// </summary>
    public void ShowStarScroll()
    {
        // Fraction of the way to three stars. For example, 450 points with threeStar = 1000 gives
        // 0.45. The float cast keeps integer division from rounding it to 0.
        battleScoreSlider.value = mGameData.CurrentScore / (float)mGameData.threeStar;
    }

    /// <summary>
    /// 重置星星位置
    /// </summary>
    public void ReStarScroll()
    {
        // Looks up the progress slider, so it must run before ShowStarScroll. Each star's parent
        // is placed along a 333-unit track that starts at x = 184.3.
        battleScoreSlider = transform.Find("TopPlane/BG/StarScorll/Image").GetComponent<Slider>();

        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].transform.parent.gameObject.SetActive(true);
            switch (i)
            {
                case 0:
                    {
                        stars[i].transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(184.3f, -136f);
                    }
                    break;
                case 1:
                    {
                        // Placed in proportion to twoStar over threeStar. For example, 600/1000
                        // gives 0.6 × 333 + 184.3 = 384.1.
                        stars[i].transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(mGameData.twoStar / (float)mGameData.threeStar * 333f + 184.3f, -136f);

                    }
                    break;
                case 2:
                    {
                        // threeStar divided by itself is 1, which places this star at the end of
                        // the track, 517.3.
                        stars[i].transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(mGameData.threeStar / (float)mGameData.threeStar * 333f + 184.3f, -136f);

                    }
                    break;
                default:
                    break;
            }
        }
        battleScoreSlider.value = 0;
    }

    /// <summary>
    /// 显示界面上的小球剩余数
    /// </summary>
    public void ShowBallCount(Vector2 pos, int count, bool isShow)
    {
        ballCountText = transform.Find("BallCountText").GetComponent<Text>();
        // Hidden first, so every path through the method starts from a hidden label.
        ballCountText.gameObject.SetActive(false);
        if (isShow)
        {
            if (isFirst)
            {
                pos = new Vector2(0, -4);
                ballCountText.transform.position = new Vector2(pos.x + 2.5f, pos.y + 5.13f);
            }
            else
            {
                ballCountText.transform.position = new Vector2(pos.x, pos.y + 0.4f);
            }
            ballCountText.gameObject.SetActive(true);
            ballCountText.text = count.ToString();
        }
        else
        {
            ballCountText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 玩家点击箭头时触发
    /// </summary>
    public void OnMoveCtrlButtonCilck()
    {
        StartScrollButton();
        movngCtrl.SetActive(true);
        bottomProp.SetActive(false);
        mShootGun.IsMoveCtrl = true;
    }

    public void ShowScore()
    {
        currentScore.text = mGameData.CurrentScore.ToString();
    }

    public void ReSetScore()
    {
        currentScore.text = "0";
    }

    /// <summary>
    /// Prepares and opens the level preview. If bonus balls are already pending, the add-ball video
    /// button is disabled. Otherwise its state follows video availability and the remaining-time
    /// countdown. It then applies the theme, resumes time, resets mapRoot's flags and diamond
    /// count, and updates the level label. The preview itself starts after a 0.01-second delay
    /// through mLogicScheduler.
    /// </summary>
    public void ShowPreview()
    {
        if (mGameData.currentPlusCount > 0)
        {
            VedioTimeController.StopRemain(remainImage);
            addBallpreviewButton.interactable = false;
            addBallChildImage.material.EnableKeyword("IMAGE_GREY_ON");
            loadingImage.SetActive(true);
        }
        else
        {
            // The first callback runs when a video is available and enables the button; the second
            // runs when none is available and disables it.
            UnityAdsAndAdmob._ins.JudgeHasVedio(() =>
            {
                addBallpreviewButton.interactable = true;
                addBallChildImage.material.DisableKeyword("IMAGE_GREY_ON");
                loadingImage.SetActive(false);
            }, () =>
            {
                addBallpreviewButton.interactable = false;
                addBallChildImage.material.EnableKeyword("IMAGE_GREY_ON");
                loadingImage.SetActive(true);
            });
        
            // Its callback disables and greys the button and shows the loading image, the same
            // state as when no video is available.
            VedioTimeController.GainVedioInfo(remainImage, () =>
            {
                loadingImage.SetActive(true);
                addBallpreviewButton.interactable = false;
                addBallChildImage.material.EnableKeyword("IMAGE_GREY_ON");
            });
        }


       
        
        
        ChangeDarkOrLight();
        // Resets timeScale to 1, since the prop, settings and shop paths set it to 0.
        Time.timeScale = 1;
        GameController._instance.mapRoot.pushOk = true;
        GameController._instance.mapRoot.isFinish = true;
        GameController._instance.mapRoot.diamondCount = 0;
        PanelManager.instance.uiSettlement.isBack = false;
        GameController._instance.mapRoot.levelText.text = "Lv." + mGameData.currentLevel;       
        previewPanel.SetActive(true);
 
        GameController._instance.mapRoot.shootGun.isCollectBall = false;
        GameController._instance.mLogicScheduler.Schedule(() =>
        {         
            // When mapRoot finishes the preview, the game mode becomes LevelBattle.
            GameController._instance.mapRoot.ShowPreview(new CommonWorkFlow.Callback(() =>
            {
                mGameData.mGameModel = GameModel.LevelBattle;
                // 每关加载时创建 CompositeCollider2D 组件
                if (GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.NewType)
                {
                    // Under the NewType collision mode, the level's layer parent gets a kinematic,
                    // gravity-free Rigidbody2D and a CompositeCollider2D, but only if it has no
                    // Rigidbody2D yet. A CheckCompositeCollider is then added and handed
                    // mapRoot._LiftChunk.
                    _LayerParent = GameController._instance.mapRoot.levelBuilder.layerParent;
                    
                    if (_LayerParent.GetComponent<Rigidbody2D>() == null)
                    {
                        layerParentRB2D = _LayerParent.AddComponent<Rigidbody2D>();
                        layerParentRB2D.bodyType = RigidbodyType2D.Kinematic;
                        layerParentRB2D.mass = 1;
                        layerParentRB2D.angularDrag = 0;
                        layerParentRB2D.gravityScale = 0;        
                        layerCC2D = _LayerParent.AddComponent<CompositeCollider2D>(); 
                    }
                    GameController._instance.mapRoot._CheckCompositeCollider = _LayerParent.AddComponent<CheckCompositeCollider>();
                    GameController._instance.mapRoot._CheckCompositeCollider.CheckChunkLiftState(GameController._instance.mapRoot._LiftChunk);
                }

            }), point.localPosition);
        
        }, 0.01f, string.Empty);
    }
    

    /// <summary>
    /// Set by the preview callback and used by Remove to strip the physics components added there.
    /// </summary>
    private GameObject _LayerParent;
    private Rigidbody2D layerParentRB2D;
    private CompositeCollider2D layerCC2D;
    /// <summary>
    /// Clears the cached physics references and mapRoot's CheckCompositeCollider link. It then
    /// destroys the CompositeCollider2D, Rigidbody2D and CheckCompositeCollider on the layer
    /// parent, if one was recorded.
    /// </summary>
    public void Remove()
    {
        layerParentRB2D = null;
        layerCC2D = null;
        GameController._instance.mapRoot._CheckCompositeCollider = null;
        
        if (_LayerParent != null)
        {
            Destroy(_LayerParent.GetComponent<CompositeCollider2D>());
            Destroy(_LayerParent.GetComponent<Rigidbody2D>());
            Destroy(_LayerParent.GetComponent<CheckCompositeCollider>());
        }
    }

    /// <summary>
    /// Positions and sizes the preview background. Width is 627 times uiMain.width and height is h
    /// times uiMain.width, capped at 1903. For example, h = 1700 with width 1.2 gives 2040, which
    /// is capped to 1903. On the Ipad screen class, y is forced to 0 and the passed y is ignored.
    /// </summary>
    public void ChangePreview(float y, float h)
    {
        if (type == ResolutionType.Screen_Large_Ipad)
        {
            previewBG.localPosition = new Vector2(previewBG.transform.localPosition.x, 0);
        }
        else
        {
            previewBG.localPosition = new Vector2(previewBG.transform.localPosition.x, y);
        }

        previewBG.sizeDelta = new Vector2(627 * PanelManager.instance.uiMain.width, h * PanelManager.instance.uiMain.width);

        if (previewBG.sizeDelta.y > 1903f)
        {
            previewBG.sizeDelta = new Vector2(previewBG.sizeDelta.x, 1903f);
        }
    }

    public void HideNewPlayerTip()
    {
        newPlayerTip.gameObject.SetActive(false);
    }

    /// <summary>
    /// Index 1 shows the prop bar and tweens it to the origin over 0.6 s, while the drop-down bar
    /// is hidden and tweened to y -220. Index 2 does the reverse and brings the drop-down to y 5.
    /// Any other index changes nothing.
    /// </summary>
    public void ShowBottmBar(int index)
    {
        if (index == 1)
        {
            bottomProp.SetActive(true);
            bottomProp.transform.DOLocalMove(Vector2.zero, 0.6f);
            dropDown.SetActive(false);
            dropDown.transform.DOLocalMove(new Vector2(0, -220), 0.6f);
        }
        else if (index == 2)
        {
            bottomProp.SetActive(false);
            bottomProp.transform.DOLocalMove(new Vector2(0, -220), 0.6f);
            dropDown.SetActive(true);
            dropDown.transform.DOLocalMove(new Vector2(0, 5), 0.6f);
        }
    }

    /// <summary>
    /// Ignored while balls are being collected or before mapRoot.isFinish is set. Otherwise it
    /// freezes time, leaves battle and opens the prop panel, adding the panel to
    /// mGameData.panelList; OnPropCloseButtonClick reverses every step.
    /// </summary>
    private void OnPropButtonClick()
    {
        if (GameController._instance.mapRoot.shootGun.isCollectBall)
            return;
        if (GameController._instance.mapRoot.isFinish)
        {
            SoundManager.Instance.PlaySoundAudio("Click");
            Time.timeScale = 0;
            mGameData.OnBattle = false;
            propPanel.SetActive(true);
            mGameData.panelList.Add(propPanel.gameObject);
        }
    }

    /// <summary>
    /// Same guards as the prop button. Opens the settings panel and initialises its buttons before
    /// time is frozen.
    /// </summary>
    public void OnStopButtonClick()
    {
        if (GameController._instance.mapRoot.shootGun.isCollectBall)
            return;
        if (GameController._instance.mapRoot.isFinish)
        {
            SoundManager.Instance.PlaySoundAudio("Click");
            mGameData.OnBattle = false;
            GameController._instance.OpenUISetting();
            PanelManager.instance._UISetting.InitButton();
            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// The Contains check means closing a panel that was never recorded has no effect on the list.
    /// </summary>
    public void OnPropCloseButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        if (mGameData.panelList.Contains(propPanel))
        {
            mGameData.panelList.Remove(propPanel);
        }
        Time.timeScale = 1;
        propPanel.SetActive(false);
        mGameData.OnBattle = true;
    }

    private void OnCollectBallButton()
    {
        SoundManager.Instance.PlayRecoverAudio();
        GameController._instance.mapRoot.RecyclingBall();
    }

    /// <summary>
    /// Earthquake prop, key "0". Same flow as the other props: use an owned one and update its
    /// counter, else pay 200 gems, else open the shop. This path does not pause the game.
    /// </summary>
    private void OnEarthquakeButtonClick()
    {
        SoundManager.Instance.PlayPorpitemAudio();
        if (mGameData.DBPropNums["0"] != 0)
        {
            DataManager.CaculatingPropNum(0, 1);
            GameController._instance.mapRoot.OnEarthquake();

            if (mGameData.DBPropNums["0"] == 0)
            {
                earthquakeImage.gameObject.SetActive(true);
                earthquakeText.text = 200.ToString();
            }
            else
            {
                earthquakeText.text = mGameData.DBPropNums["0"].ToString();
            }
        }
        else
        {
            if (mGameData.CurrentGems >= 200)
            {
                mGameData.CurrentGems -= 200;
                GameController._instance.mapRoot.OnEarthquake();
            }
            else
            {
                //弹窗去商店
                GameController._instance.OpenUIShop();
                PanelManager.instance.uIShopPanel.OpenShopInBattle();
            }
        }
    }

    /// <summary>
    /// Add-ball prop, key "1". Each use adds 10 balls to the round through AddSmallBallInRound.
    /// </summary>
    private void OnAddBallButtonClick()
    {
        SoundManager.Instance.PlayPorpitemAudio();
        if (mGameData.DBPropNums["1"] != 0)
        {
            DataManager.CaculatingPropNum(1, 1);
            GameController._instance.mapRoot.AddSmallBallInRound(10);

            if (mGameData.DBPropNums["1"] == 0)
            {
                addBallImage.gameObject.SetActive(true);
                addBallText.text = 200.ToString();
            }
            else
            {
                addBallText.text = mGameData.DBPropNums["1"].ToString();
            }
        }
        else
        {
            if (mGameData.CurrentGems >= 200)
            {
                mGameData.CurrentGems -= 200;
                GameController._instance.mapRoot.AddSmallBallInRound(10);
            }
            else
            {
                //弹窗去商店
                GameController._instance.OpenUIShop();
                PanelManager.instance.uIShopPanel.OpenShopInBattle();
            }
        }
    }

    /// <summary>
    /// Destroy prop, key "2". Each use clears one layer of chunks through CleanAlayerOfChunk.
    /// </summary>
    private void OnDestroyButtonClick()
    {
        SoundManager.Instance.PlayPorpitemAudio();
        if (mGameData.DBPropNums["2"] != 0)
        {
            DataManager.CaculatingPropNum(2, 1);
            GameController._instance.mapRoot.CleanAlayerOfChunk();
            if (mGameData.DBPropNums["2"] == 0)
            {
                destroyImage.gameObject.SetActive(true);
                destroyText.text = 200.ToString();
            }
            else
            {
                destroyText.text = mGameData.DBPropNums["2"].ToString();
            }
        }
        else
        {
            if (mGameData.CurrentGems >= 200)
            {
                mGameData.CurrentGems -= 200;
                GameController._instance.mapRoot.CleanAlayerOfChunk();
            }
            else
            {
                //弹窗去商店
                GameController._instance.OpenUIShop();
                PanelManager.instance.uIShopPanel.OpenShopInBattle();
            }
        }
    }

    /// <summary>
    /// Push-up prop, key "3". Acts only when mapRoot.pushOk is set, and only if the last collected
    /// block is at local y 11 or lower. Blocks are collected from mapRoot._baseColliders that sit
    /// below y 13, are not destroyed and are not of type Prop.
    /// </summary>
    private void OnFlashButtonClick()
    {
        SoundManager.Instance.PlayPorpitemAudio();
        if (GameController._instance.mapRoot.pushOk)
        {
            List<BaseCollider> colliders = new List<BaseCollider>();

            for (int i = 0; i < GameController._instance.mapRoot._baseColliders.Count; i++)
            {
                if (GameController._instance.mapRoot._baseColliders[i].transform.localPosition.y < 13
                    && GameController._instance.mapRoot._baseColliders[i].isDestory == false
                    && GameController._instance.mapRoot._baseColliders[i].colliderType != ColliderType.Prop)

                {
                    colliders.Add(GameController._instance.mapRoot._baseColliders[i]);
                }
            }

            // With no collider passing the filter nothing happens.
            if (colliders.Count > 0 && colliders[colliders.Count - 1].transform.localPosition.y <= 11)
            {
                if (mGameData.DBPropNums["3"] != 0)
                {
                    DataManager.CaculatingPropNum(3, 1);
                    GameController._instance.mapRoot.OnPushingUp(null);

                    if (mGameData.DBPropNums["3"] == 0)
                    {
                        flashImage.gameObject.SetActive(true);
                        flashText.text = 200.ToString();
                    }
                    else
                    {
                        flashText.text = mGameData.DBPropNums["3"].ToString();
                    }
                }
                else
                {
                    if (mGameData.CurrentGems >= 200)
                    {
                        mGameData.CurrentGems -= 200;
                        GameController._instance.mapRoot.OnPushingUp(null);
                    }
                    else
                    {
                        //弹窗去商店
                        GameController._instance.OpenUIShop();
                        PanelManager.instance.uIShopPanel.OpenShopInBattle();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fixation prop, key "4". Creates a single square and sets mapRoot.isJudge on both the prop
    /// path and the gem path.
    /// </summary>
    private void OnFixationButtonClick()
    {
        SoundManager.Instance.PlayPorpitemAudio();
        if (mGameData.DBPropNums["4"] != 0)
        {
            DataManager.CaculatingPropNum(4, 1);
            GameController._instance.mapRoot.CreateSingleSquare();
            GameController._instance.mapRoot.isJudge = true;

            if (mGameData.DBPropNums["4"] == 0)
            {
                fixationImage.gameObject.SetActive(true);
                fixationText.text = 200.ToString();
            }
            else
            {
                fixationText.text = mGameData.DBPropNums["4"].ToString();
            }
        }
        else
        {
            if (mGameData.CurrentGems >= 200)
            {
                mGameData.CurrentGems -= 200;
                GameController._instance.mapRoot.CreateSingleSquare();
                GameController._instance.mapRoot.isJudge = true;
            }
            else
            {
                //弹窗去商店
                GameController._instance.OpenUIShop();
                PanelManager.instance.uIShopPanel.OpenShopInBattle();
            }
        }
    }

    /// <summary>
    /// Syncs all five prop counters with DBPropNums. An owned prop shows its count with the diamond
    /// hidden; an empty one shows the diamond and the 200-gem price. It is called when the preview
    /// is confirmed.
    /// </summary>
    private void ShowPropCount()
    {
        if (mGameData.DBPropNums["0"] != 0)
        {
            earthquakeImage.gameObject.SetActive(false);
            earthquakeText.text = mGameData.DBPropNums["0"].ToString();
        }
        else
        {
            earthquakeImage.gameObject.SetActive(true);
            earthquakeText.text = 200.ToString();
        }

        if (mGameData.DBPropNums["1"] != 0)
        {
            addBallImage.gameObject.SetActive(false);
            addBallText.text = mGameData.DBPropNums["1"].ToString();

        }
        else
        {
            addBallImage.gameObject.SetActive(true);
            addBallText.text = 200.ToString();
        }

        if (mGameData.DBPropNums["2"] != 0)
        {
            destroyImage.gameObject.SetActive(false);
            destroyText.text = mGameData.DBPropNums["2"].ToString();
        }
        else
        {
            destroyImage.gameObject.SetActive(true);
            destroyText.text = 200.ToString();
        }

        if (mGameData.DBPropNums["3"] != 0)
        {
            flashImage.gameObject.SetActive(false);
            flashText.text = mGameData.DBPropNums["3"].ToString();
        }
        else
        {
            flashImage.gameObject.SetActive(true);
            flashText.text = 200.ToString();
        }

        if (mGameData.DBPropNums["4"] != 0)
        {
            fixationImage.gameObject.SetActive(false);
            fixationText.text = mGameData.DBPropNums["4"].ToString();
        }
        else
        {
            fixationImage.gameObject.SetActive(true);
            fixationText.text = 200.ToString();
        }
    }

    /// <summary>
    /// Starts play after the preview. Sets isFirst, so ShowBallCount switches to its fixed
    /// position, then restores the prop bar and counters and hides mapRoot's preview.
    /// </summary>
    private void OnPreviewOKButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        isFirst = true;
        previewPanel.SetActive(false);
        mGameData.OnBattle = true;
        ShowBottmBar(1);
        ShowPropCount();

        // Pending bonus balls are added only for the level they were earned on. If the level has
        // changed, they are dropped by zeroing currentPlusCount.
        if (mGameData.currentPlusCount > 0)
        {
            if (mGameData.awardLevel == mGameData.currentLevel)
            {
                GameController._instance.mapRoot.AddSmallBallInRound(mGameData.currentPlusCount);
            }
            else
            {
                mGameData.currentPlusCount = 0;
            }
        }

        // Tutorial tips appear only on levels 1, 2 and 8. Each plays its own animation clip, moves
        // the text to its own offset and sets its localized string.
        if (mGameData.currentLevel == 1)
        {
            newPlayerTipImage.color = Color.white;
            newPlayerTip.gameObject.SetActive(true);
            newPlayerTip.Play("NewPlayerTip");
            newPlyaerTipText.transform.localPosition = new Vector2(18, -166);
            newPlyaerTipText.text       = mGameData.currentLanguageDic["SlideTip"];
        }
        else if (mGameData.currentLevel == 2)
        {
            newPlayerTipImage.color = Color.white;
            newPlayerTip.gameObject.SetActive(true);
            newPlayerTip.Play("NextNewPlayerTip");
            newPlyaerTipText.transform.localPosition = new Vector2(110, -166);
            newPlyaerTipText.text       = mGameData.currentLanguageDic["AimTip"];
        }
        else if (mGameData.currentLevel == 8)
        {
            newPlayerTipImage.color = Color.white;
            newPlayerTip.gameObject.SetActive(true);
            newPlayerTip.Play("LastNewPlayerTip");
            newPlyaerTipText.transform.localPosition = new Vector2(-93, -166);
            newPlyaerTipText.text       = mGameData.currentLanguageDic["PropTip"];
        }

        GameController._instance.mapRoot.HidePreview();
        VedioTimeController.StopRemain(remainImage);
    }

    /// <summary>
    /// Sets the four localized labels and picks the prop info picture. The Chinese image is shown
    /// only when PlayerPrefs "language" is exactly "CN"; any other value shows the standard image.
    /// </summary>
    public void ChangeLanguage()
    {
        needChangeLanguage[0].text = mGameData.currentLanguageDic["Preview"];
        needChangeLanguage[1].text = mGameData.currentLanguageDic["PreviewOK"];
        needChangeLanguage[2].text = mGameData.currentLanguageDic["Prop"];
        needChangeLanguage[3].text = mGameData.currentLanguageDic["Recover"];


        propLevelImage = transform.Find("PropInfor/BG/Content/Image").GetComponent<Image>();
        propChineseImage = transform.Find("PropInfor/BG/Content/ChineseImage").GetComponent<Image>();

        if (!PlayerPrefs.GetString("language").Equals("CN"))
        {
            propChineseImage.gameObject.SetActive(false);
            propLevelImage.gameObject.SetActive(true);
        }
        else
        {
            propChineseImage.gameObject.SetActive(true);
            propLevelImage.gameObject.SetActive(false);
        }
    }
}
