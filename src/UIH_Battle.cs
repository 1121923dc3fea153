/*
 * Drives the in-level battle screen: it locates its child widgets by hierarchy path, wires their
 * click handlers, and relays button presses to the shared game controller, the map root and the ad
 * layer. Most state lives in the shared mGameData object, which this view both reads and writes:
 * score, gems, owned prop counts, extra balls earned from videos, and the gift countdown fields.
 * Awake must run before Start, because Start's lookups feed ShowOpenedGift, ShowBottmBar and
 * InitTime. Update then checks the star threshold and ticks the gift countdown every frame. The
 * preview panel (ShowPreview, then OnPreviewOKButtonClick) opens each round, and timeScale is
 * toggled between 0 and 1 around the prop panel and pause.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using UnityEngine.EventSystems;

/// <summary>
/// Besides the lifecycle hooks, its public methods are called from outside to refresh the score,
/// the ball count label, the star slider and the gift timer.
/// </summary>
public class UIH_Battle : BaseView
{
    private Text ballCountText;
    private Button propButton;
    private Button stopButton;
    private Button propClseButton;
    private Button collectBallButton;
    private Button earthquakeButton;
    private Button addBallButton;
    private Button destroyButton;
    private Button flashButton;
    private Button fixationButton;
    private Button previewOKButton;
    private Button NOADSButton;
    private Button vedioButton;
    /// <summary>
    /// ☆进度条
    /// </summary>
    [HideInInspector]
    public Slider scrollButton;
    /// <summary>
    /// Stays null until ShowH_BattleGift looks it up, so ShowStarScroll must not be called before
    /// that.
    /// </summary>
    private Slider battleScoreSlider;
    private Image earthquakeImage;
    private Image addBallImage;
    private Image destroyImage;
    private Image flashImage;
    private Image fixationImage;
    /// <summary>
    /// H-ball entry inside the prop info panel; it is shown only when the mode is H_Battle.
    /// </summary>
    private Image propHBallImage;
    private Animator newPlayerTip;
    private Text currentScore;
    private Text earthquakeText;
    private Text addBallText;
    private Text destroyText;
    private Text flashText;
    private Text fixationText;
    public Text timeText;
    private Text previewText;
    private Text propText;
    private GameObject propPanel;
    private GameObject previewPanel;
    /// <summary>
    /// Container of scrollButton; the bottom bar swaps between bottomProp (the five props) and
    /// dropDown (the collect button) via ShowBottmBar.
    /// </summary>
    private GameObject movngCtrl;
    private GameObject dropDown;
    private GameObject bottomProp;
    private RectTransform topPanel;

    /// <summary>
    /// Assigned in the inspector; its parent object is the gift widget that Jugde, ShowOpenedGift
    /// and ShowH_BattleGift turn on.
    /// </summary>
    public Image gifts;
    private GameObject h_BallPreview;
    /// <summary>
    /// Loaded in Start and shown while a gift countdown is running; originSprite is shown when no
    /// countdown is running.
    /// </summary>
    private Sprite H_BallOpenedGift;
    private Sprite originSprite;
    public Sprite addBallSprite;

    /// <summary>
    /// Set by OnPreviewOKButtonClick and read by ShowBallCount to choose a fixed label position
    /// instead of one that follows the given point.
    /// </summary>
    public bool isFirst;

    #region 添加顶部和底部的透明背景
    private Image TopBg;
    private Image BomBg;
    #endregion


    public Image vedioChildImage;
    public Image vedioImage;
    /// <summary>
    /// ☆遮罩
    /// </summary>
    public Image remainImage;
    /// <summary>
    /// Made active whenever the preview video button is disabled, and made inactive when an ad is
    /// reported available.
    /// </summary>
    public GameObject loadingImage;
    #region 打开礼物按钮

    /// <summary>
    /// Wired in Start to the same handler as the prop button, so tapping the gift opens the prop
    /// panel.
    /// </summary>
    public Button giftButton;
    //时间
    float Timer;

    /// <summary>
    /// Runs each time the panel manager shows this view.
    /// </summary>
    public override void OnEnter()
    {
        base.OnEnter();
        // The NO ADS button stays clickable only while both flags are true. The null check covers
        // an OnEnter that runs before Start has found the button; Start repeats the same test
        // afterwards.
        if (!UnityAdsAndAdmob.isNoADS || !UnityAdsAndAdmob.isADSShow)
        {

            if (NOADSButton != null)
            {
                NOADSButton.interactable = false;
            }
        }
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Hides the whole view when the panel manager leaves it.
    /// </summary>
    public override void OnExit()
    {
        base.OnExit();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 时 
    /// </summary>
    private int hour;


    /// <summary>
    /// Runs before Start, so the text fields and topPanel exist before any public method is called.
    /// </summary>
    private void Awake()
    {
        previewText = transform.Find("PerviewPlane/Perview/BG/Text").GetComponent<Text>();
        propText = transform.Find("PropInfor/BG/Text").GetComponent<Text>();
        topPanel = transform.Find("TopPlane").GetComponent<RectTransform>();

        // On screens classed as Screen_Large_IphoneX, the top and bottom panels are moved to fixed
        // world positions. The local topPanel inside the block hides the field of the same name.
        ResolutionType type = DeviceUtil.ScreenType();
        if (type == ResolutionType.Screen_Large_IphoneX)
        {
            Transform topPanel = transform.Find("TopPlane");
            Transform bottomPanel = transform.Find("BottomPlane");
            topPanel.position = Vector3.up * -1163;
            bottomPanel.position = Vector3.up * 280;
        }
        // Only the 1440 by 2880 resolution then overrides the top panel's anchored y as well,
        // replacing the world position set just above.
        if (type == ResolutionType.Screen_Large_IphoneX && Screen.width == 1440 && Screen.height == 2880)
        {
            topPanel.anchoredPosition = new Vector2(topPanel.anchoredPosition.x, -1016);
        }
        TopBg = transform.Find("TopPlane/Image").GetComponent<Image>();
        BomBg= transform.Find("BottomPlane/Image").GetComponent<Image>();

    }

    // Use this for initialization
    void Start()
    {
        // Every lookup below depends on the prefab's exact child names, including spellings such
        // as "PerviewPlane" and "MovngCtrl". Renaming a child in the prefab makes GetComponent
        // throw here.
        propButton = transform.Find("TopPlane/BG/prop").GetComponent<Button>();
        stopButton = transform.Find("TopPlane/BG/Stop").GetComponent<Button>();

        propPanel = transform.Find("PropInfor").gameObject;
        propHBallImage = propPanel.transform.Find("BG/Content/H_BallImage").GetComponent<Image>();
        propClseButton = transform.Find("PropInfor/Close").GetComponent<Button>();

        currentScore = transform.Find("TopPlane/BG/TitleScore").GetComponent<Text>();

        movngCtrl = transform.Find("BottomPlane/BG/MovngCtrl").gameObject;
        dropDown = transform.Find("BottomPlane/BG/DropDown").gameObject;
        bottomProp = transform.Find("BottomPlane/BG/BottomProp").gameObject;

        //5个道具倒计时
        earthquakeText = bottomProp.transform.Find("Prop/Earthquake/Count").GetComponent<Text>();
        addBallText = bottomProp.transform.Find("Prop/AddBall/Count").GetComponent<Text>();
        destroyText = bottomProp.transform.Find("Prop/Destroy/Count").GetComponent<Text>();
        flashText = bottomProp.transform.Find("Prop/Flash/Count").GetComponent<Text>();
        fixationText = bottomProp.transform.Find("Prop/Fixation/Count").GetComponent<Text>();

        earthquakeImage = bottomProp.transform.Find("Prop/Earthquake/Diamond").GetComponent<Image>();
        addBallImage = bottomProp.transform.Find("Prop/AddBall/Diamond").GetComponent<Image>();
        destroyImage = bottomProp.transform.Find("Prop/Destroy/Diamond").GetComponent<Image>();
        flashImage = bottomProp.transform.Find("Prop/Flash/Diamond").GetComponent<Image>();
        fixationImage = bottomProp.transform.Find("Prop/Fixation/Diamond").GetComponent<Image>();

        earthquakeButton = bottomProp.transform.Find("Prop/Earthquake").GetComponent<Button>();
        addBallButton = bottomProp.transform.Find("Prop/AddBall").GetComponent<Button>();
        destroyButton = bottomProp.transform.Find("Prop/Destroy").GetComponent<Button>();
        flashButton = bottomProp.transform.Find("Prop/Flash").GetComponent<Button>();
        fixationButton = bottomProp.transform.Find("Prop/Fixation").GetComponent<Button>();

        collectBallButton = transform.Find("BottomPlane/BG/DropDown/Image").GetComponent<Button>();

        scrollButton = movngCtrl.transform.Find("Slider").GetComponent<Slider>();

        previewOKButton = transform.Find("PerviewPlane/Button").GetComponent<Button>();

        NOADSButton = transform.Find("BottomPlane/NOADSButton").GetComponent<Button>();
        // Resources.Load returns null when nothing exists at that path, so a wrong path would
        // blank the gift image.
        H_BallOpenedGift = Resources.Load<Sprite>("Prefab/Textures/DisableGift");

        originSprite = Resources.Load<Sprite>("Prefab/Textures/4_Gift");

        vedioButton = transform.Find("PerviewPlane/ViedioPBall").GetComponent<Button>();
        // These three calls must come after the lookups above, because they use gifts, timeText
        // and bottomProp.
        ShowOpenedGift();
        ShowBottmBar(1);
        InitTime();

        propButton.onClick.AddListener(OnPropButtonClick);
        stopButton.onClick.AddListener(OnStopButtonClick);
        propClseButton.onClick.AddListener(OnPropCloseButtonClick);
        collectBallButton.onClick.AddListener(OnCollectBallButton);

        earthquakeButton.onClick.AddListener(OnEarthquakeButtonClick);
        addBallButton.onClick.AddListener(OnAddBallButtonClick);
        destroyButton.onClick.AddListener(OnDestroyButtonClick);
        flashButton.onClick.AddListener(OnFlashButtonClick);
        fixationButton.onClick.AddListener(OnFixationButtonClick);

        previewOKButton.onClick.AddListener(OnPreviewOKButtonClick);
        NOADSButton.onClick.AddListener(OnNOADSButtonClick);

        vedioButton.onClick.AddListener(OnVedioButtonClick);
        giftButton.onClick.AddListener(OnPropButtonClick);

        // Same two-flag test as OnEnter, repeated now that NOADSButton is certain to be assigned.
        if (!UnityAdsAndAdmob.isADSShow || !UnityAdsAndAdmob.isNoADS)
        {
            NOADSButton.interactable = false;
        }
    }

    /// <summary>
    /// Offers videos from the preview panel that grant extra balls for the coming round; the extra
    /// balls are collected in currentPlusCount and added to the map in OnPreviewOKButtonClick.
    /// </summary>
    private void OnVedioButtonClick()
    {
        UnityAdsAndAdmob.GameAnalyticsRememberForVedio("Treasure_Preview_Add3Ball");
        // The flag is cleared right before both checks below, so each click requests both the
        // extra video and the reward video.
        mGameData.isPlayVedio = false;
        if (!mGameData.isPlayVedio)
        {
            // Stops the remain overlay that VedioTimeController drives on remainImage.
            VedioTimeController.StopRemain(remainImage);
            UnityAdsAndAdmob._ins.ShowExtraVedio(() =>
            {
                // Grants 5 balls. If this callback and the reward callback below both run,
                // currentPlusCount grows by 8.
                mGameData.currentPlusCount += 5;
                var sprites = new Sprite[1] { addBallSprite };
                int[] count = new int[1] { 5 };
                GameController._instance.OpenUIAwardTip(1, sprites, count);

            }, null, 13);
        }
        if (!mGameData.isPlayVedio)
        {
            UnityAdsAndAdmob._ins.ShowRewardVedio((state) =>
            {
                // A state of 0 grants nothing; any other value greys out the button, so only one
                // reward per preview is possible through it.
                if (state == 0)
                {

                }
                else
                {
                    vedioButton.interactable = false;
                    // The grey look is a shader keyword on the image's material, and ShowPreview
                    // turns it off again when a new video is available.
                    vedioChildImage.material.EnableKeyword("IMAGE_GREY_ON");

                    mGameData.currentPlusCount += 3;
                    var sprites = new Sprite[1] { addBallSprite };
                    int[] count = new int[1] { 3 };
                    GameController._instance.OpenUIAwardTip(1, sprites, count);
                }
            });
        }

    }
    #endregion
    /// <summary>
    /// Jugde runs every frame. The countdown below advances only while mGameData.isAward is true.
    /// </summary>
    void Update()
    {
        Jugde();
        if (mGameData.isAward)
        {
            // Uses unscaled time so the countdown keeps running while Time.timeScale is 0 for the
            // prop panel or pause.
            Timer += Time.unscaledDeltaTime;

            // Timer holds the seconds elapsed in the current minute; each full 60 seconds takes
            // one minute off, and a minute below 0 wraps to 59 and takes one hour off.
            if (Timer > 60)
            {
                Timer = 0;
                mGameData.remainMinute--;
                if (mGameData.remainMinute < 0)
                {
                    hour++;
                    mGameData.remainMinute = 59;
                    mGameData.remainHour--;
                }
            }
            // Seconds shown count down from 59: Timer 12.3 gives 59 - 12 = 47, shown as "47",
            // while Timer 52.0 gives 7, padded to "07".
            string secondTime = (59 - (int)Timer) <= 9 ? "0" + (59 - (int)Timer) : (59 - (int)Timer).ToString();
            var min = mGameData.remainMinute <= 9 ? "0" + mGameData.remainMinute : mGameData.remainMinute.ToString();
            var hou = mGameData.remainHour <= 9 ? "0" + mGameData.remainHour : mGameData.remainHour.ToString();
            timeText.text = hou + ":" + min + ":" + secondTime;

            // The countdown ends when the display reads 00:00:00 or the hour has gone negative;
            // clearing isAward first lets ShowOpenedGift switch back to the closed gift and hide
            // the timer.
            if (hou.Equals("00") && min.Equals("00") && secondTime.Equals("00") || mGameData.remainHour < 0)
            {
                mGameData.isAward = false;
                ShowOpenedGift();
                PanelManager.instance.uiMain.ShowH_BallEffect();
            }
        }
    }

    /// <summary>
    /// Passes the button to the ad layer, which handles the no-ads purchase for this panel.
    /// </summary>
    private void OnNOADSButtonClick()
    {
        UnityAdsAndAdmob.NoAdsForPanel(new Button[] { NOADSButton });
    }

    /// <summary>
    /// 初始化时间
    /// </summary>
    public void InitTime()
    {
        // Rebuilds the countdown from the wall clock when a gift countdown is already running,
        // such as after a restart; with isAward false it only shows the main panel's H-ball
        // effect.
        PanelManager.instance.uiMain.ShowH_BallEffect();
        if (mGameData.isAward)
        {
            // Example: at 20:15:10 on the same day the gift was opened, remainMinute = 59 - 15 =
            // 44 and remainHour = 23 - 20 + 6 = 9.
            mGameData.remainMinute = 59 - DateTime.Now.Minute;

            // Timer restarts from the gap between the current second and the stored second, so the
            // seconds shown resume near where they were.
            Timer = Mathf.Abs(DateTime.Now.Second - mGameData.OpenGiftTimerSecond);

            // Day is the day of the month, so a gap of one day is only recognised within the same
            // month; a gap such as 31 to 1 gives 30 and takes the reset branch.
            if (DateTime.Now.Day - mGameData.OpenGiftTimeDay == 0)
            {
                mGameData.remainHour = 23 - DateTime.Now.Hour + 6;
            }
            else if (Mathf.Abs(DateTime.Now.Day - mGameData.OpenGiftTimeDay) == 1)
            {
                // On the next day the hours left are 6 minus the current hour; at 07:00 this gives
                // -1, which the check below treats as expired.
                mGameData.remainHour = 6 - DateTime.Now.Hour;
            }
            else
            {
                mGameData.isAward = false;

                mGameData.OpenGiftTimeHour = 0;
                mGameData.OpenGiftTimeDay = 0;
                mGameData.OpenGiftTimerMinute = 0;
                mGameData.OpenGiftTimerSecond = 0;
                ShowOpenedGift();
            }

            // A negative hour count means the countdown has already run out, so the stored
            // gift-open fields are reset and the closed gift is shown.
            if (mGameData.remainHour < 0)
            {
                mGameData.isAward = false;
                mGameData.OpenGiftTimeHour = 0;
                mGameData.OpenGiftTimeDay = 0;
                mGameData.OpenGiftTimerMinute = 0;
                mGameData.OpenGiftTimerSecond = 0;

                ShowOpenedGift();
            }

        }
    }

    /// <summary>
    /// ☆是否达到三星
    /// </summary>
    private void Jugde()
    {
        //☆达到三星及以上
        if (mGameData.mGameModel == GameModel.H_Battle && mGameData.CurrentScore >= mGameData.threeStar)
        {
            // Only reacts when the gift widget is hidden, so the star sound plays once when the
            // score first reaches threeStar in H_Battle mode, not on every frame after.
            if (!gifts.transform.parent.gameObject.activeSelf)
            {
                SoundManager.Instance.PlayStarAudio();
                gifts.transform.parent.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Chooses between the opened gift with a visible countdown and the closed gift with no timer.
    /// Outside H_Battle it only hides the timer.
    /// </summary>
    public void ShowOpenedGift()
    {
        if (mGameData.mGameModel == GameModel.H_Battle)
        {
            gifts.transform.parent.gameObject.SetActive(true);

            if (mGameData.isAward)
            {
                gifts.sprite = H_BallOpenedGift;
                timeText.gameObject.SetActive(true);
            }
            else
            {
                gifts.sprite = originSprite;
                timeText.gameObject.SetActive(false);

                // These values are written each time the closed state is shown, so the stored
                // open-time fields never keep a leftover timestamp once the countdown is over.
                mGameData.OpenGiftTimeDay = 32;
                mGameData.OpenGiftTimeHour = 25;
                mGameData.OpenGiftTimerMinute = 61;
                mGameData.OpenGiftTimerSecond = 0;
            }
        }
        else
        {
            timeText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// ☆现在获得的数量
    /// </summary>
    public void ShowStarScroll()
    {
        // Fill is the ratio of score to the three-star threshold: score 150 with threeStar 300
        // gives 0.5. ShowH_BattleGift must have run first to assign battleScoreSlider.
        battleScoreSlider.value = (float)mGameData.CurrentScore / (float)mGameData.threeStar;

    }

    /// <summary>
    /// Prepares the H_Battle gift display: looks up the star slider, shows the gift widget and
    /// empties the slider.
    /// </summary>
    public void ShowH_BattleGift()
    {
        battleScoreSlider = transform.Find("TopPlane/BG/StarScorll/Image/FillImage").GetComponent<Slider>();

        gifts.transform.parent.gameObject.SetActive(true);
        battleScoreSlider.value = 0;
    }

    /// <summary>
    /// Shows or hides the floating ball count. The label is looked up again on each call, and
    /// positions are in world space.
    /// </summary>
    public void ShowBallCount(Vector2 pos, int count, bool isShow)
    {
        ballCountText = transform.Find("BallCountText").GetComponent<Text>();
        ballCountText.gameObject.SetActive(false);
        if (isShow)
        {
            // Once the preview has been confirmed, the incoming pos is ignored: it becomes (0, -4)
            // and the label lands at (2.5, 1.13). Otherwise the label sits 0.4 units above pos.
            if (isFirst)
            {
                pos = new Vector2(0, -4f);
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
    /// Copies the shared score into the title label; ReSetScore only resets the label, not the
    /// score data.
    /// </summary>
    public void ShowScore()
    {
        currentScore.text = mGameData.CurrentScore.ToString();
    }

    public void ReSetScore()
    {
        currentScore.text = "0";
    }
    /// <summary>
    /// Starts a new gift countdown: sets isAward and shows 23:59:59 until Update overwrites the
    /// text from the remain fields on the next frame.
    /// </summary>
    public void ShowTimeText()
    {
        mGameData.isAward = true;
        timeText.gameObject.SetActive(true);
        timeText.text = "23:59:59";
    }
    /// <summary>
    /// 显示预备状态
    /// </summary>
    public void ShowPreview()
    {
        // Restores normal time in case the round before ended while paused, then decides whether
        // the video button can be used for this preview.
        Time.timeScale = 1;
        vedioButton = transform.Find("PerviewPlane/ViedioPBall").GetComponent<Button>();
        // Balls already earned from a video lock the button for this preview; otherwise the ad
        // layer's two callbacks enable or disable it depending on whether a video is available.
        if (mGameData.currentPlusCount > 0)
        {
            loadingImage.SetActive(true);
            VedioTimeController.StopRemain(remainImage);
            vedioButton.interactable = false;
            vedioChildImage.material.EnableKeyword("IMAGE_GREY_ON");
        }
        else
        {
            UnityAdsAndAdmob._ins.JudgeHasVedio(()=> {

                loadingImage.SetActive(false);
                vedioButton.interactable = true;
                vedioChildImage.material.DisableKeyword("IMAGE_GREY_ON");
            }, () =>
            {

                loadingImage.SetActive(true);
                vedioButton.interactable = false;
                vedioChildImage.material.EnableKeyword("IMAGE_GREY_ON");
            });
            
            // VedioTimeController gets remainImage and a callback that disables the video button
            // again.
            VedioTimeController.GainVedioInfo(remainImage,()=> { 
                
                loadingImage.SetActive(true);
                vedioButton.interactable = false;
                vedioChildImage.material.EnableKeyword("IMAGE_GREY_ON");

            });
        }
        // The mode is set before the scheduled work and before ShowOpenedGift below, which both
        // depend on it.
        mGameData.mGameModel = GameModel.H_Battle;
        // The scheduled callback runs after a 0.01 delay, when the level's layer parent is
        // expected to exist. It only applies to the NewType collision mode.
        GameController._instance.mLogicScheduler.Schedule(() =>
        {
            if (GameController._instance._CollisionController._CollisionType == CollisionControllerTest.CollisionType.NewType)
            {
                _LayerParent = GameController._instance.mapRoot.levelBuilder.layerParent;
                // The Rigidbody2D check keeps the physics setup to a single run per layer parent.
                // The kinematic body is added before the CompositeCollider2D, because that
                // collider needs a Rigidbody2D on the same object.
                if (_LayerParent.GetComponent<Rigidbody2D>() == null)
                {
                    layerParentRB2D = _LayerParent.AddComponent<Rigidbody2D>();
                    layerParentRB2D.bodyType=RigidbodyType2D.Kinematic;
                    layerParentRB2D.mass=1;
                    layerParentRB2D.angularDrag=0;
                    layerParentRB2D.gravityScale=0;
                    layerCC2D = _LayerParent.AddComponent<CompositeCollider2D>();
                }
                // Reuses an existing CheckCompositeCollider or adds one, then passes it the map
                // root's lift chunk.
                GameController._instance.mapRoot._CheckCompositeCollider = _LayerParent.GetComponent<CheckCompositeCollider>();
                if (GameController._instance.mapRoot._CheckCompositeCollider == null)
                    GameController._instance.mapRoot._CheckCompositeCollider = _LayerParent.AddComponent<CheckCompositeCollider>();
                GameController._instance.mapRoot._CheckCompositeCollider.CheckChunkLiftState(GameController._instance.mapRoot._LiftChunk);
            }
        }, 0.01f, string.Empty);

    // Resets the diamond count for the new round.
    GameController._instance.mapRoot.diamondCount = 0;

        PanelManager.instance.uiSettlement.isBack = false;
        previewPanel = transform.Find("PerviewPlane").gameObject;
        h_BallPreview = previewPanel.transform.Find("Perview/BG/H_BallPreview").gameObject;
        ShowOpenedGift();
        previewPanel.SetActive(true);

        // Clearing the collecting state re-enables the prop and pause buttons, whose handlers
        // return early while balls are being collected.
        GameController._instance.mapRoot.shootGun.isCollectBall = false;


        if (mGameData.mGameModel == GameModel.H_Battle)
        {
            h_BallPreview.SetActive(true);
        }

    }

    /// <summary>
    /// 初始化底部状态
    /// </summary>
    /// <param name="index">Index.</param>
    public void ShowBottmBar(int index)
    {
        // 1 shows the prop bar and 2 shows the collect-ball dropdown; the hidden one moves to y
        // -220 over 0.6 seconds. Any other index changes nothing.
        if (index == 1)
        {
            bottomProp.SetActive(true);
            bottomProp.transform.DOLocalMove(Vector2.zero, 0.6f);
            dropDown.SetActive(false);
            dropDown.transform.DOLocalMove(new Vector2(0, -220f), 0.6f);
        }
        else if (index == 2)
        {
            bottomProp.SetActive(false);
            bottomProp.transform.DOLocalMove(new Vector2(0, -220f), 0.6f);
            dropDown.SetActive(true);
            dropDown.transform.DOLocalMove(Vector2.zero, 0.6f);
        }
    }

    /// <summary>
    /// 点击道具事件
    /// </summary>
    private void OnPropButtonClick()
    {
        // Ignored while balls are being collected. Otherwise the game is frozen with timeScale 0
        // and OnBattle false until OnPropCloseButtonClick reverses both.
        if (GameController._instance.mapRoot.shootGun.isCollectBall)
        {
            return;
        }
        SoundManager.Instance.PlaySoundAudio("Click");
        Time.timeScale = 0;
        mGameData.OnBattle = false;
        propPanel.SetActive(true);
        if (mGameData.mGameModel == GameModel.H_Battle)
        {
            propHBallImage.gameObject.SetActive(true);
        }
    }

	/// <summary>
	/// 点击暂停事件
	/// </summary>
	public void OnStopButtonClick()
    {
        // Ignored while balls are being collected. The open and close calls run in this order
        // before time is frozen and the setting panel's buttons are initialised.
        if (GameController._instance.mapRoot.shootGun.isCollectBall)
        {
            return;
        }
        SoundManager.Instance.PlaySoundAudio("Click");
        mGameData.OnBattle = false;
        GameController._instance.OpenUISetting();
        GameController._instance.OpenUISettlement();
        GameController._instance.pm.CloseCurrentPanel();
        Time.timeScale = 0;
        PanelManager.instance._UISetting.InitButton();
    }

    /// <summary>
    /// 点击关闭道具界面事件
    /// </summary>
    private void OnPropCloseButtonClick()
    {
        // Undoes OnPropButtonClick: restores time, hides the panel and resumes battle.
        SoundManager.Instance.PlaySoundAudio("Click");
        Time.timeScale = 1;
        propPanel.SetActive(false);
        mGameData.OnBattle = true;
    }

    /// <summary>
    /// 回收小球
    /// </summary>
    private void OnCollectBallButton()
    {
        // Asks the map root to bring back the balls in play.
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.mapRoot.RecyclingBall();
    }

    /// <summary>
    /// 地震
    /// </summary>
    private void OnEarthquakeButtonClick()
    {
        // Uses an owned prop first (key "0"); without one it costs 200 gems; without those it
        // opens the shop. The other four prop handlers follow the same pattern.
        SoundManager.Instance.PlaySoundAudio("Click");
        if (mGameData.DBPropNums["0"] != 0)
        {
            // The count is read again after consuming one: 1 owned becomes 0, so the diamond icon
            // appears and the label switches to the gem price of 200.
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
        else if (mGameData.CurrentGems >= 200)
        {
            // A gem purchase applies the effect directly and leaves the label unchanged, since it
            // already shows the price.
            mGameData.CurrentGems -= 200;
            GameController._instance.mapRoot.OnEarthquake();
        }
        else
        {
            GameController._instance.OpenUIShop();
        }
    }

    /// <summary>
    /// 额外添加10个小球点击
    /// </summary>
    private void OnAddBallButtonClick()
    {
        // Key "1" costs 100 gems and adds 10 balls to the current round.
        SoundManager.Instance.PlaySoundAudio("Click");
        if (mGameData.DBPropNums["1"] != 0)
        {
            DataManager.CaculatingPropNum(1, 1);

            GameController._instance.mapRoot.AddSmallBallInRound(10);

            if (mGameData.DBPropNums["1"] == 0)
            {
                addBallImage.gameObject.SetActive(true);
                addBallText.text = 100.ToString();
            }
            else
            {
                addBallText.text = mGameData.DBPropNums["1"].ToString();
            }
        }
        else if (mGameData.CurrentGems >= 100)
        {
            mGameData.CurrentGems -= 100;
            GameController._instance.mapRoot.AddSmallBallInRound(10);
        }
        else
        {
            GameController._instance.OpenUIShop();
        }
    }

    /// <summary>
    /// 无敌小球道具点击事件
    /// </summary>
    private void OnDestroyButtonClick()
    {
        // Key "2" costs 150 gems and clears a layer of chunks.
        SoundManager.Instance.PlaySoundAudio("Click");
        if (mGameData.DBPropNums["2"] != 0)
        {
            DataManager.CaculatingPropNum(2, 1);

            GameController._instance.mapRoot.CleanAlayerOfChunk();

            if (mGameData.DBPropNums["2"] == 0)
            {
                destroyImage.gameObject.SetActive(true);
                destroyText.text = 150.ToString();
            }
            else
            {
                destroyText.text = mGameData.DBPropNums["2"].ToString();
            }
        }
        else if (mGameData.CurrentGems >= 150)
        {
            mGameData.CurrentGems -= 150;
            GameController._instance.mapRoot.CleanAlayerOfChunk();
        }
        else
        {
            GameController._instance.OpenUIShop();
        }
    }

    /// <summary>
    /// 瞬间冲刺点击
    /// </summary>
    private void OnFlashButtonClick()
    {
        // Key "3" costs 100 gems and calls the map root's push-up with null.
        SoundManager.Instance.PlaySoundAudio("Click");
        if (mGameData.DBPropNums["3"] != 0)
        {
            DataManager.CaculatingPropNum(3, 1);

            GameController._instance.mapRoot.OnPushingUp(null);

            if (mGameData.DBPropNums["3"] == 0)
            {
                flashImage.gameObject.SetActive(true);
                flashText.text = 100.ToString();
            }
            else
            {
                flashText.text = mGameData.DBPropNums["3"].ToString();
            }

        }
        else if (mGameData.CurrentGems >= 100)
        {
            mGameData.CurrentGems -= 100;
            GameController._instance.mapRoot.OnPushingUp(null);
        }
        else
        {
            GameController._instance.OpenUIShop();
        }
    }

    /// <summary>
    /// 固定方块点击
    /// </summary>
    private void OnFixationButtonClick()
    {
        // Key "4" costs 150 gems and creates a single square on the map.
        SoundManager.Instance.PlaySoundAudio("Click");
        if (mGameData.DBPropNums["4"] != 0)
        {
            DataManager.CaculatingPropNum(4, 1);

            GameController._instance.mapRoot.CreateSingleSquare();

            if (mGameData.DBPropNums["4"] == 0)
            {
                fixationImage.gameObject.SetActive(true);
                fixationText.text = 150.ToString();
            }
            else
            {
                fixationText.text = mGameData.DBPropNums["4"].ToString();
            }

        }
        else if (mGameData.CurrentGems >= 150)
        {
            mGameData.CurrentGems -= 150;
            GameController._instance.mapRoot.CreateSingleSquare();
        }
        else
        {
            GameController._instance.OpenUIShop();
        }
    }

    /// <summary>
    /// 显示道具显示
    /// </summary>
    private void ShowPropCount()
    {
        //地震
        if (mGameData.DBPropNums["0"] != 0)
        {
            // For each prop key from "0" to "4", an owned count hides the diamond and shows the
            // count, and zero shows the diamond and the gem price. The prices here must match
            // those in the click handlers (200, 100, 150, 100, 150).
            earthquakeImage.gameObject.SetActive(false);
            earthquakeText.text = mGameData.DBPropNums["0"].ToString();
        }
        else
        {
            earthquakeImage.gameObject.SetActive(true);
            earthquakeText.text = 200.ToString();
        }
        //额外小球
        if (mGameData.DBPropNums["1"] != 0)
        {
            addBallImage.gameObject.SetActive(false);
            addBallText.text = mGameData.DBPropNums["1"].ToString();
        }
        else
        {
            addBallImage.gameObject.SetActive(true);
            addBallText.text = 100.ToString();
        }
        //无敌小球
        if (mGameData.DBPropNums["2"] != 0)
        {
            destroyImage.gameObject.SetActive(false);
            destroyText.text = mGameData.DBPropNums["2"].ToString();
        }
        else
        {
            destroyImage.gameObject.SetActive(true);
            destroyText.text = 150.ToString();
        }
        //瞬间冲刺
        if (mGameData.DBPropNums["3"] != 0)
        {
            flashImage.gameObject.SetActive(false);
            flashText.text = mGameData.DBPropNums["3"].ToString();
        }
        else
        {
            flashImage.gameObject.SetActive(true);
            flashText.text = 100.ToString();
        }
        //固定方块
        if (mGameData.DBPropNums["4"] != 0)
        {
            fixationImage.gameObject.SetActive(false);
            fixationText.text = mGameData.DBPropNums["4"].ToString();
        }
        else
        {
            fixationImage.gameObject.SetActive(true);
            fixationText.text = 150.ToString();
        }
    }
    /// <summary>
    /// 点击预备界面确定按钮事件
    /// </summary>
    private void OnPreviewOKButtonClick()
    {
        // Starts the round: isFirst changes where ShowBallCount places its label, and the extra
        // balls collected from preview videos are added before the prop bar is refreshed.
        SoundManager.Instance.PlaySoundAudio("Click");
        isFirst = true;
        previewPanel.SetActive(false);
        mGameData.OnBattle = true;

        //视频额外小球
        if (mGameData.currentPlusCount > 0)
        {
            GameController._instance.mapRoot.AddSmallBallInRound(mGameData.currentPlusCount);
        }

        ShowBottmBar(1);
        ShowPropCount();
        GameController._instance.mapRoot.HidePreview();
        VedioTimeController.StopRemain(remainImage);
    }

    public void ChangeLanguage()
    {
        // Both labels read the same language key, so the preview panel and the prop info panel
        // show the same text.
        previewText.text = mGameData.currentLanguageDic["H_BallPreview"];
        propText.text = mGameData.currentLanguageDic["H_BallPreview"];
    }

    //测试 从prefab里边有了layerparent开始时移动 
    GameObject _LayerParent;
    /// <summary>
    /// Created on the layer parent by ShowPreview's scheduled setup when it has no Rigidbody2D yet;
    /// these fields keep the added components.
    /// </summary>
    Rigidbody2D layerParentRB2D;
    CompositeCollider2D layerCC2D;
}
