/*
 * Drives an in-game store panel with three switchable sub-panels: a gem shop of in-app purchases
 * plus a rewarded-video gem bonus, a ball shop and an effect shop. Ball and effect items are
 * bought for 800 gems each and then selected as the active one. Ownership, the active choice, gem
 * and prop counts and localized strings all live in the shared mGameData state. Start wires every
 * button listener and builds the effect list from the loaded prefab, and Awake must already have
 * resolved the ball and gem sub-panels. The panel is shown and hidden through OnEnter and OnExit
 * from BaseView. Completed purchases and video rewards add to mGameData, then refresh the main
 * UI's totals and open an award popup through GameController.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using System;
using System.Collections.Generic;
/// <summary>
/// Behaviour attached to the shop root; child objects are located by fixed hierarchy paths under
/// "BG", so renaming scene objects breaks these lookups.
/// </summary>
public class UIShopPanel : BaseView {

    private Transform genObj;
    private Transform hoodleObj;
    private Button closeButton;

    /// <summary>
    /// The ball-shop arrays are index-aligned: slot i of each array belongs to ball i, which is
    /// also the string key i in mGameData.DBBallPerfabs.
    /// </summary>
    public Text[] hoodleNameText;
    public Text[] hoodleText;
    public Text[] usedText;
    public Image[] hoodleImage;
    public Button[] hooldeButton;
    public Image[] DiamondImage;

    public Text[] textConternts;
    /// <summary>
    /// Slots 0 to 9 are the gem-shop buttons; their index is passed straight through as the
    /// purchase product ID.
    /// </summary>
    public Button[] ClickBtns;

    public Button restorePurchase;

    public Text[] textBtns;
    public Image[] ItemSprites;

    /// <summary>
    /// The plain sprites are loaded from Resources in Start, while the pressed variants are
    /// assigned in the inspector.
    /// </summary>
    private Sprite usedSprite;
    public Sprite usedSpritePress;
    private Sprite unUsedSprite;
    public Sprite unUsedSpritePress;
    private Sprite defaultSprite;
    public Sprite defaultSpritePress;

    private GameObject shopPanel;
    private GameObject ballPanel;

    private GameObject _BoomEffectPanle;
    private Text _BoomEffectPanleText;
    private GameObject _BoomEffectPanleContent;
    private GameObject _BoomEffectItem;
    /// <summary>
    /// These six lists are filled in parallel by InitBoomEffectItem, so index i in every list
    /// refers to the i-th instantiated effect item.
    /// </summary>
    private List<Image> _BoomEffectItemImage;
    private List<Text> _BoomEffectItemText;
    private List<Button> _BoomEffectItemButton;
    private List<Image> _BoomEffectItemDiamondsImage;
    private List<Text> _BoomEffectItemDiamondsText;
    private List<Text> _BoomEffectItemUseText;
    public Image VedioImage;
    public Sprite[] vedioSprite;
    public Button vedioButton;
    public Sprite greySprite;
    public Image NoADSImage;
    public ScrollRect _rect;
    public GameObject loadingImage;
    /// <summary>
    /// Guards Update so the video-availability check runs once per availability signal;
    /// OnShopVedioButtonClick clears it to allow the next check.
    /// </summary>
    private bool isShowVedio = false;
    /// <summary>
    /// One shared SpriteState reused for every button; Button.spriteState takes a struct copy, so
    /// changing pressedSprite afterwards does not alter buttons already assigned.
    /// </summary>
    SpriteState _ButtonSprite = new SpriteState();
    /// <summary>
    /// Set when a ball purchase lacked gems and the gem shop was opened, so the close button
    /// returns to the ball panel instead of closing the whole store.
    /// </summary>
    bool HoodleToShop = false;
    bool isFinish = false;
    static Action go = null;


    public override void OnEnter()
    {
        base.OnEnter();
        gameObject.SetActive(true);
        // The remove-ads button (slot 9) is greyed out and disabled unless both ad flags are true;
        // SwitchPurchaser repeats this same check after a remove-ads purchase.
        if (!UnityAdsAndAdmob.isADSShow || !UnityAdsAndAdmob.isNoADS) {
            ClickBtns[9].interactable = false;
            NoADSImage.sprite = greySprite;
        }

        

    }

    public override void OnExit()
    {
        base.OnExit();
        gameObject.SetActive(false);
    }

    void Awake() {
        // Resolved in Awake so OpenShopInBattle and ShowShopOrBallPanel have the references even
        // before Start runs.
        ballPanel = transform.Find ("BG/Hoodle").gameObject;
        shopPanel = transform.Find ("BG/Gen").gameObject;
    }

    void Start ()
    {
        closeButton = transform.Find ("CloseButton").GetComponent<Button> ();
        usedSprite = Resources.Load<Sprite> ("Prefab/Textures/Used");
        unUsedSprite = Resources.Load<Sprite> ("Prefab/Textures/UnUsed");
		defaultSprite = Resources.Load<Sprite> ("Prefab/Textures/key");

        // Built before the listeners are added because InitBoomEffectItem instantiates the effect
        // buttons and attaches their own click handlers.
        InitBoomEffectItem();

        closeButton.onClick.AddListener (OnCloseButtonClick);

        restorePurchase.onClick.AddListener(OnRestorePurchaseButtonClick);
        vedioButton.onClick.AddListener(OnShopVedioButtonClick);
        // The effect button inside the ball panel switches the store to the effect sub-panel (mode
        // 2).
        transform.Find("BG/Hoodle/BoomEffectButton").GetComponent<Button>().onClick.AddListener(() => ShowShopOrBallPanel(2));
        // Clamps scrolling: any normalized vertical position below 0.35 is pushed back to 0.35, so
        // dragging to 0.2 snaps to 0.35 and the lowest part of the content cannot be reached.
        _rect.onValueChanged.AddListener(delegate (Vector2 pos) {
            if (_rect.verticalNormalizedPosition < 0.35f)
            {
                _rect.verticalNormalizedPosition = 0.35f;
            }
        });

        AddButtonListen ();
        AddhoodleButtonListen ();
        InitShopHoodle ();
       
            // The restore-purchases button is always hidden at startup, although its click
            // listener is registered above.
            restorePurchase.gameObject.SetActive(false);
        
    }

    void Update() {
        // Polls every frame until the ad helper reports HasVedio == 1, then updates the video
        // button once and stays quiet until isShowVedio is cleared again.
        if (UnityAdsAndAdmob._ins.HasVedio == 1 && !isShowVedio) {
            isShowVedio = true;
            JudgeHasVedio();
        }
    }

    /// <summary>
    /// Entry used by UpdateHoodle when gems run short: jumps straight to the gem shop and refreshes
    /// the video button state.
    /// </summary>
    public void OpenShopInBattle() {
        shopPanel.SetActive(true);
        ballPanel.SetActive(false);
        JudgeHasVedio();
    }

    void JudgeHasVedio() {
        // Of the two callbacks, the first hides the loading spinner, enables the video button and
        // shows vedioSprite[0]; the second shows the spinner, disables the button and shows
        // vedioSprite[1].
        UnityAdsAndAdmob._ins.JudgeHasVedio(() =>
        { loadingImage.SetActive(false);
            vedioButton.interactable = true;
            VedioImage.sprite = vedioSprite[0];

        }, () => { loadingImage.SetActive(true); vedioButton.interactable = false; VedioImage.sprite = vedioSprite[1]; });
    }

    void OnRestorePurchaseButtonClick()
    {
        // After the store restores past purchases, the completion callback reapplies the no-ads
        // setting.
        GameController._instance.purchaser.RestorePurchases(() => { UnityAdsAndAdmob.NoADSSeting(); });
    }

    void InitBoomEffectItem()
    {
        // Loads the item template once; every effect item below is a clone of it parented under
        // the scroll view's Content object.
        _BoomEffectItem = Resources.Load<GameObject>("Prefab/UI/BoomEffectShopPanleItem");
        _BoomEffectItemImage = new List<Image>();
        _BoomEffectItemText= new List<Text>();
        _BoomEffectItemButton = new List<Button>();
        _BoomEffectItemUseText = new List<Text>();
        _BoomEffectItemDiamondsImage = new List<Image>();
        _BoomEffectItemDiamondsText = new List<Text>();
        // Only looked up when still null, since ShowShopOrBallPanel may already have resolved it.
        if(_BoomEffectPanle == null)
        _BoomEffectPanle = transform.Find("BG/BoomEffect").gameObject;
        if (_BoomEffectPanleContent == null)
            _BoomEffectPanleContent = transform.Find("BG/BoomEffect/Scroll View/Viewport/Content").gameObject;
        _BoomEffectPanleText = transform.Find("BG/BoomEffect/BoomEffectPanleText").GetComponent<Text>();
        _BoomEffectPanleText.text = mGameData.currentLanguageDic["B_T"];

        // Creates one list entry per key in DBBoomPerfabs, assuming the keys run "0" to Count-1 as
        // used by StartBoomEffectItemButton.
        for (int i = 0; i < mGameData.DBBoomPerfabs.Count; i++)
        {
            GameObject item = Instantiate(_BoomEffectItem, _BoomEffectPanleContent.transform);
            _BoomEffectItemImage.Add(item.transform.Find("Background/Item/Item_Image").GetComponent<Image>());
            _BoomEffectItemText.Add(item.transform.Find("Background/Item/Item_Text").GetComponent<Text>());
            _BoomEffectItemButton.Add(item.transform.Find("Background/Button").GetComponent<Button>());
            // The listener captures i by value through the method parameter, so each button later
            // reports its own index instead of the final loop value.
            AddBoomEffectButtonOnCilck(i);
            // Scans the button's children by name; each prefab button needs exactly one child
            // named DiamondsImage, DiamondsText and Text, or the parallel lists fall out of step
            // with the item index.
            for (int  j = 0;   j < _BoomEffectItemButton[i].transform.childCount;   j++)
            {
                switch(_BoomEffectItemButton[i].transform.GetChild(j).name)
                {
                    case "DiamondsImage": _BoomEffectItemDiamondsImage.Add(_BoomEffectItemButton[i].transform.GetChild(j).GetComponent<Image>());
                        break;
                    case "DiamondsText":
                        _BoomEffectItemDiamondsText.Add(_BoomEffectItemButton[i].transform.GetChild(j).GetComponent<Text>());
                        break;
                    case "Text":
                        _BoomEffectItemUseText.Add(_BoomEffectItemButton[i].transform.GetChild(j).GetComponent<Text>());
                        break;
                    default:break;
                }
            }
            // The label key is built from the index, for example item 2 reads the string under
            // "B_2".
            _BoomEffectItemText[i].text = mGameData.currentLanguageDic["B_" + i];
            // Called last because it reads the diamond and use-text entries just appended for this
            // index.
            StartBoomEffectItemButton(i);
        }
    }

    public void OnCloseButtonClick ()
    {
        SoundManager.Instance.PlaySoundAudio ("Click");
        // Closing after a redirected ball purchase only returns to the ball panel and clears the
        // flag; a second close actually closes the store.
        if (HoodleToShop)
        {
            HoodleToShop = false;
            ShowShopOrBallPanel(1);
        }
        else
        {
            // Removes this panel from the shared open-panel list before asking the panel manager
            // to close the current one.
            if (mGameData.panelList.Contains(gameObject))
                mGameData.panelList.Remove(this.gameObject);
            GameController._instance.pm.CloseCurrentPanel();
            // In level battles, closing the store resumes play by restoring OnBattle and a time
            // scale of 1.
            if (mGameData.mGameModel == GameModel.LevelBattle)
            {
                mGameData.OnBattle = true;
                Time.timeScale = 1;
            }
        }

    }

   

    public void OnShopVedioButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");

        UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Shop", "Click_Free50D");
        // Reset to false here, so both branches below run on every click.
        mGameData.isPlayVedio = false;
        if (!mGameData.isPlayVedio)
        {
            // The button is disabled and the loading state shown at once, and isShowVedio is
            // cleared so Update re-checks availability once the ad helper reports a video again.
            loadingImage.SetActive(true);
            vedioButton.interactable = false;
            VedioImage.sprite = vedioSprite[1];
            isShowVedio = false;
            // On success the callback grants 50 gems, shows a one-item award using ItemSprites[0]
            // and refreshes the main screen totals.
            UnityAdsAndAdmob._ins.ShowExtraVedio(() =>
            {
                mGameData.CurrentGems += 50;
                OnInOneSingTips(ItemSprites[0].sprite, 50);
                PanelManager.instance.uiMain.UpdateTotalStar();
            }, null, 20);
        }
        if (!mGameData.isPlayVedio)
        {
            // In the reward callback, state 0 grants nothing; any other state grants the same
            // 50-gem reward.
            UnityAdsAndAdmob._ins.ShowRewardVedio((int state) =>
            {
                if (state == 0) { }
                else
                {
                    mGameData.CurrentGems += 50;
                    OnInOneSingTips(ItemSprites[0].sprite, 50);
                    PanelManager.instance.uiMain.UpdateTotalStar();
                }
            });
        }
    }

	void AddButtonListen ()
    {
        // Each delegate passes its fixed slot number, which initPurchaserlistener uses both as the
        // analytics case and as the purchase product ID.
        ClickBtns[0].onClick.AddListener (delegate {
			initPurchaserlistener(0);
				
		});

        ClickBtns[1].onClick.AddListener (delegate {
			initPurchaserlistener(1);
		});

        ClickBtns[2].onClick.AddListener (delegate {
			initPurchaserlistener(2);
		});

        ClickBtns[3].onClick.AddListener (delegate {
			initPurchaserlistener(3);
		});

        ClickBtns[4].onClick.AddListener (delegate {
			initPurchaserlistener(4);
		});

        ClickBtns[5].onClick.AddListener (delegate {
			initPurchaserlistener(5);
		});

        ClickBtns[6].onClick.AddListener (delegate {
			initPurchaserlistener(6);
		});

        ClickBtns[7].onClick.AddListener (delegate {
			initPurchaserlistener(7);
		});

        ClickBtns[8].onClick.AddListener(delegate {
             initPurchaserlistener(8);
         });

        ClickBtns[9].onClick.AddListener(delegate {
            initPurchaserlistener(9);
        });
    }

    void AddhoodleButtonListen()
    {
        // Buttons 0 to 16 each select or buy the ball with the same index; hooldeButton needs at
        // least 17 elements.
        hooldeButton[0].onClick.AddListener(delegate {
            UpdateHoodle(0);
        });

        hooldeButton[1].onClick.AddListener(delegate {
            UpdateHoodle(1);
        });

        hooldeButton[2].onClick.AddListener(delegate {
            UpdateHoodle(2);
        });

        hooldeButton[3].onClick.AddListener(delegate {
            UpdateHoodle(3);
        });

        hooldeButton[4].onClick.AddListener(delegate {
            UpdateHoodle(4);
        });

        hooldeButton[5].onClick.AddListener(delegate {
            UpdateHoodle(5);
        });

        hooldeButton[6].onClick.AddListener(delegate {
            UpdateHoodle(6);
        });

        hooldeButton[7].onClick.AddListener(delegate {
            UpdateHoodle(7);
        });

        hooldeButton[8].onClick.AddListener(delegate {
            UpdateHoodle(8);
        });

        hooldeButton[9].onClick.AddListener(delegate {
            UpdateHoodle(9);
        });

        hooldeButton[10].onClick.AddListener(delegate {
            UpdateHoodle(10);
        });

        hooldeButton[11].onClick.AddListener(delegate {
            UpdateHoodle(11);
        });

        hooldeButton[12].onClick.AddListener(delegate {
            UpdateHoodle(12);
        });

        hooldeButton[13].onClick.AddListener(delegate {
            UpdateHoodle(13);
        });

        hooldeButton[14].onClick.AddListener(delegate {
            UpdateHoodle(14);
        });

        hooldeButton[15].onClick.AddListener(delegate {
            UpdateHoodle(15);
        });

        hooldeButton[16].onClick.AddListener(delegate {
            UpdateHoodle(16);
        });
    }

    /// <summary>
    /// Redraws every ball slot from saved data: the current ball shows the in-use label, other
    /// owned balls show the select label and unowned balls show the 800-gem price.
    /// </summary>
    public void InitShopHoodle ()
    {
		int CurrentID = mGameData.CurrentBallPerfabs;
        // The current ball is drawn first; the loop skips it via i != CurrentID so this state is
        // not overwritten.
        hoodleText[CurrentID].gameObject.SetActive (false);
        usedText[CurrentID].gameObject.SetActive(true);
        usedText[CurrentID].text = mGameData.currentLanguageDic["inuse"];
        hoodleImage[CurrentID].sprite = usedSprite;
        _ButtonSprite.pressedSprite = usedSpritePress;
        hooldeButton[CurrentID].spriteState = _ButtonSprite;
		DiamondImage [CurrentID].gameObject.SetActive (false);

        for (int i = 0; i < mGameData.DBBallPerfabs.Count; i++)
        {
            // Ownership is keyed by the index as a string, for example ball 3 reads
            // DBBallPerfabs["3"].
            bool isHas = mGameData.DBBallPerfabs[i + string.Empty];
            if (isHas && i != CurrentID)
            {
                hoodleText[i].gameObject.SetActive(false);
                usedText[i].gameObject.SetActive(true);
                usedText[i].text = mGameData.currentLanguageDic["select"];
				DiamondImage [i].gameObject.SetActive (false);
                hoodleImage[i].sprite = unUsedSprite;
                _ButtonSprite.pressedSprite = unUsedSpritePress;
                hooldeButton[i].spriteState = _ButtonSprite;
            }
            else if(!isHas)
            {
                DiamondImage[i].gameObject.SetActive(true);
                // Unowned balls always display a price of "800", matching the fixed cost deducted
                // in UpdateHoodle.
                hoodleText[i].text = "800";
                hoodleImage[i].sprite = defaultSprite;
                _ButtonSprite.pressedSprite = defaultSpritePress;
                hooldeButton[i].spriteState = _ButtonSprite;
            }

        }
    }

    /// <summary>
    /// Handles a click on ball slot index by buying it when unowned or making it active when owned,
    /// then redraws all slots.
    /// </summary>
    void UpdateHoodle(int index)
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        int CurretIndex = mGameData.CurrentBallPerfabs;
        // Ownership is read once here, so a ball bought in this call is not also selected: with
        // 1000 gems, clicking unowned ball 3 leaves 200 gems and ball 3 owned, but the active ball
        // is unchanged until the next click.
        bool isHas = mGameData.DBBallPerfabs[index + string.Empty];
        if (!isHas)
        {
            UnityAdsAndAdmob.GameAnalyticsRememberForExtra("BallShop_Event", "BallID_" + index);
            if (mGameData.CurrentGems >= 800)
            {
            // Moves the price label 30 units left before hiding it.
            hoodleText[index].GetComponent<RectTransform>().anchoredPosition = new Vector2(hoodleText[index].GetComponent<RectTransform>().anchoredPosition.x-30,hoodleText[index].GetComponent<RectTransform>().anchoredPosition.y);
            hoodleText[index].gameObject.SetActive(false);
            usedText[index].gameObject.SetActive(true);
            usedText[index].text = mGameData.currentLanguageDic["select"];
            hoodleImage[index].sprite = unUsedSprite;
            _ButtonSprite.pressedSprite = unUsedSpritePress;
            hooldeButton[index].spriteState = _ButtonSprite;
            DiamondImage[index].gameObject.SetActive(false);
            mGameData.DBBallPerfabs[index + string.Empty] = true;
            // The fixed 800-gem cost is deducted only after the ownership flag is set, and the
            // main screen totals are refreshed.
            mGameData.CurrentGems -= 800;
            PanelManager.instance.uiMain.UpdateTotalStar();
        }
            else
            {
                // With fewer than 800 gems the flag is set so closing the gem shop returns here.
                HoodleToShop = true;
                OpenShopInBattle();
            }
}
        // Selecting an owned ball other than the current one makes it the active ball; the sprite
        // and label changes here are then redrawn by InitShopHoodle anyway.
        if (CurretIndex != index && isHas)
        {

            usedText[CurretIndex].text = mGameData.currentLanguageDic["select"];
            hoodleImage[index].sprite = unUsedSprite;
            _ButtonSprite.pressedSprite = unUsedSpritePress;
            hooldeButton[index].spriteState = _ButtonSprite;
            usedText[index].text = mGameData.currentLanguageDic["inuse"];
            mGameData.CurrentBallPerfabs = index;
            hoodleImage[index].sprite = usedSprite;
            _ButtonSprite.pressedSprite = usedSpritePress;
            hooldeButton[index].spriteState = _ButtonSprite;
        }
        InitShopHoodle();
    }

    /// <summary>
    /// Sets the initial look of effect item index: owned items show the select label and no price,
    /// unowned ones show 800, and the active item is then overridden to the in-use look.
    /// </summary>
    void StartBoomEffectItemButton(int index)
    {
        bool isHas = mGameData.DBBoomPerfabs[index.ToString()];
        if (isHas)
        {
            _BoomEffectItemDiamondsImage[index].gameObject.SetActive(false);
            _BoomEffectItemDiamondsText[index].gameObject.SetActive(false);
            _BoomEffectItemUseText[index].gameObject.SetActive(true);
            _ButtonSprite.pressedSprite = unUsedSpritePress;
            _BoomEffectItemUseText[index].text = mGameData.currentLanguageDic["select"];
            _BoomEffectItemButton[index].image.sprite = unUsedSprite;
            _BoomEffectItemButton[index].spriteState = _ButtonSprite;
        }
        else
        { 
            _BoomEffectItemDiamondsText[index].text = 800.ToString();
        
        }
        // Checked after the ownership branch so the active item always ends with the in-use label
        // and sprite.
        if (index == mGameData.CurrentBoomEffectPerfab)
        {
            _ButtonSprite.pressedSprite = usedSpritePress;
            _BoomEffectItemUseText[index].text = mGameData.currentLanguageDic["inuse"];
            _BoomEffectItemButton[index].image.sprite = usedSprite;
            _BoomEffectItemButton[index].spriteState = _ButtonSprite;
        }
    }
    void AddBoomEffectButtonOnCilck( int  index)
    {
        _BoomEffectItemButton[index].onClick.AddListener(
           delegate {
               UpdateBoomEffectItem(index);
           }
           );
    }
    /// <summary>
    /// Unlike the ball shop, this neither redirects to the gem shop when gems are short nor redraws
    /// every item; only the affected buttons are updated in place.
    /// </summary>
    void UpdateBoomEffectItem(int index)
    {
        int CurrentIndex = mGameData.CurrentBoomEffectPerfab;
        bool isHas = mGameData.DBBoomPerfabs[index.ToString()];
        if (!isHas)
        {
            // Below 800 gems the click does nothing at all.
            if(mGameData.CurrentGems >= 800)
            {
            _BoomEffectItemDiamondsImage[index].gameObject.SetActive(false);
            _BoomEffectItemDiamondsText[index].gameObject.SetActive(false);
                _BoomEffectItemUseText[index].gameObject.SetActive(true);
                _BoomEffectItemUseText[index].text = mGameData.currentLanguageDic["select"];
                _ButtonSprite.pressedSprite = unUsedSpritePress;
                _BoomEffectItemButton[index].spriteState = _ButtonSprite;
                _BoomEffectItemButton[index].image.sprite = unUsedSprite;
            mGameData.CurrentGems -= 800;
            // The item is bought but, as isHas was read before the purchase, it is not made active
            // until it is clicked again.
            mGameData.DBBoomPerfabs[index.ToString()] = true;
            PanelManager.instance.uiMain.UpdateTotalStar();
            }
        }

        // Swaps the in-use look from the previous active item to the clicked one, then stores the
        // new active index.
        if (CurrentIndex != index && isHas)
        {
            _ButtonSprite.pressedSprite = unUsedSpritePress;
            _BoomEffectItemUseText[CurrentIndex].text = mGameData.currentLanguageDic["select"];
            _BoomEffectItemButton[CurrentIndex].image.sprite = unUsedSprite;
            _BoomEffectItemButton[CurrentIndex].spriteState = _ButtonSprite;
            _ButtonSprite.pressedSprite = usedSpritePress;
            _BoomEffectItemUseText[index].text = mGameData.currentLanguageDic["inuse"];
            _BoomEffectItemButton[index].image.sprite = usedSprite;
            _BoomEffectItemButton[index].spriteState = _ButtonSprite;
            mGameData.CurrentBoomEffectPerfab = index;
        }
    }
    
    /// <summary>
    /// Logs the click, then starts the store purchase for product ID; only a callback result of 1
    /// grants the reward, while 0 and any other value grant nothing.
    /// </summary>
    private void initPurchaserlistener(int ID)
    {
        RememberGA(ID);
        SoundManager.Instance.PlaySoundAudio("Click");
            GameController._instance.purchaser.DoIapPurchase (ID, (int index) => {
                if (index == 0){}
                else if (index == 1)
                {
                    SwitchPurchaser(ID);
                }
            });
        
    }

    /// <summary>
    /// Analytics event per product slot; IDs outside 0 to 9 log nothing.
    /// </summary>
    private void RememberGA(int ID)
    {
        switch (ID)
        {
            case 0: UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Shop", "Click_Buy100D"); break;
            case 1: UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Shop", "Click_Buy200D"); break;
            case 2: UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Shop", "Click_Buy650D"); break;
            case 3: UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Shop", "Click_Buy1500D"); break;
            case 4: UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Shop", "Click_Buy3500D"); break;
            case 5: UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Shop", "Click_Buy10000D"); break;
            case 6: UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Shop", "Click_Buy5000DP"); break;
            case 7: UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Shop", "Click_Buy10000DP"); break;
            case 8: UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Shop", "Click_BuyAllProp"); break;
            case 9: UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Shop", "Click_RemoveADS"); break;
        }
    }

    /// <summary>
    /// Grants the reward for a completed purchase by product ID, shows the matching award popup and
    /// finally refreshes the main screen totals.
    /// </summary>
    private void SwitchPurchaser(int ID)
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        switch (ID)
        {
            // Gem packs 0 to 5 add 100, 200, 650, 1500, 3500 and 10000 gems and show a single-item
            // award.
            case 0: mGameData.CurrentGems += 100; OnInOneSingTips(ItemSprites[1].sprite, 100); break;
            case 1: mGameData.CurrentGems += 200; OnInOneSingTips(ItemSprites[2].sprite, 200); break;
            case 2: mGameData.CurrentGems += 650; OnInOneSingTips(ItemSprites[3].sprite, 650); break;
            case 3: mGameData.CurrentGems += 1500; OnInOneSingTips(ItemSprites[4].sprite, 1500); break;
            case 4: mGameData.CurrentGems += 3500; OnInOneSingTips(ItemSprites[5].sprite, 3500); break;
            case 5: mGameData.CurrentGems += 10000; OnInOneSingTips(ItemSprites[5].sprite, 10000); break;
            // Bundle 6 adds 5000 gems and 15 each of props "0" and "4", shown as a three-item
            // award.
            case 6:
                {
                    mGameData.CurrentGems += 5000;
                    mGameData.DBPropNums["0"] += 15;
                    mGameData.DBPropNums["4"] += 15;

                    Sprite[] ItemSprite = {
                        ItemSprites[6].sprite,
                        ItemSprites[7].sprite,
                        ItemSprites[8].sprite
                    };
                    int[] ItemNum = {
                        5000,
                        15,15
                    };
                    GameController._instance.OpenUIAwardTip(3, ItemSprite, ItemNum);
                }
                break;
            // Bundle 7 mirrors bundle 6 with 10000 gems and 35 of each prop.
            case 7:
                {
                    mGameData.CurrentGems += 10000;
                    mGameData.DBPropNums["0"] += 35;
                    mGameData.DBPropNums["4"] += 35;
                    Sprite[] ItemSprite = {
                        ItemSprites[9].sprite,
                        ItemSprites[10].sprite,
                        ItemSprites[11].sprite
                    };
                    int[] ItemNum = {
                        10000,
                        35,35
                    };
                    GameController._instance.OpenUIAwardTip(3, ItemSprite, ItemNum);
                }
                break;
            // Bundle 8 adds 50 each of props "0", "2", "3" and "4" with no gems, shown as a
            // four-item award.
            case 8:
                {
                    mGameData.DBPropNums["0"] += 50;
                    mGameData.DBPropNums["2"] += 50;
                    mGameData.DBPropNums["3"] += 50;
                    mGameData.DBPropNums["4"] += 50;

                    Sprite[] ItemSprite = {
                        ItemSprites[12].sprite,
                        ItemSprites[13].sprite,
                        ItemSprites[14].sprite,
                        ItemSprites[15].sprite
                    };
                    int[] ItemNum = {
                        50,50,50,50
                    };
                    GameController._instance.OpenUIAwardTip(4, ItemSprite, ItemNum);
                }
                break;
            // Remove-ads applies the setting, then greys out its own button unless both ad flags
            // are true, as in OnEnter.
            case 9:
                {
                    UnityAdsAndAdmob.NoADSSeting();
                    if (!UnityAdsAndAdmob.isADSShow || !UnityAdsAndAdmob.isNoADS)
                    {
                        ClickBtns[9].interactable = false;
                        NoADSImage.sprite = greySprite;
                    }
                }
                break;
        }
        PanelManager.instance.uiMain.UpdateTotalStar();
    }

    /// <summary>
    /// Wraps one sprite and count into one-element arrays so a single reward uses the same award
    /// popup as the bundles, with an item count of 1.
    /// </summary>
    public void OnInOneSingTips(Sprite ItemSprite,int ItemNum)
    {
        Sprite[] itemSprite = {
            ItemSprite
        };
        int[] ItemNums = {
            ItemNum
        };
        GameController._instance.OpenUIAwardTip(1, itemSprite, ItemNums);
    }

    /// <summary>
    /// Refreshes the fixed labels from the current language dictionary; hoodleNameText needs at
    /// least 21 elements, since slots 0 to 20 are written.
    /// </summary>
    public void ChangeLanguage()
    {
        hoodleNameText[0].text = mGameData.currentLanguageDic["NOADS"];
        hoodleNameText[1].text = mGameData.currentLanguageDic["RecoverBuy"];
        hoodleNameText[2].text = mGameData.currentLanguageDic["ShopName"];

        hoodleNameText[3].text = mGameData.currentLanguageDic["origin"];
        hoodleNameText[4].text = mGameData.currentLanguageDic["orange"];
        hoodleNameText[5].text = mGameData.currentLanguageDic["watermelon"];
        hoodleNameText[6].text = mGameData.currentLanguageDic["kififruit"];
        hoodleNameText[7].text = mGameData.currentLanguageDic["Dragonfruit"];
        hoodleNameText[8].text = mGameData.currentLanguageDic["onion"];
        hoodleNameText[9].text = mGameData.currentLanguageDic["pomelo"];
        hoodleNameText[10].text = mGameData.currentLanguageDic["hamimelon"];
        hoodleNameText[11].text = mGameData.currentLanguageDic["carambola"];
        hoodleNameText[12].text = mGameData.currentLanguageDic["pineapple"];
        hoodleNameText[13].text = mGameData.currentLanguageDic["pepper"];
        hoodleNameText[14].text = mGameData.currentLanguageDic["mangosteen"];
        hoodleNameText[15].text = mGameData.currentLanguageDic["fairyfruit"];
        hoodleNameText[16].text = mGameData.currentLanguageDic["pomegranate"];
        hoodleNameText[17].text = mGameData.currentLanguageDic["tomato"];
        hoodleNameText[18].text = mGameData.currentLanguageDic["coconut"];
        hoodleNameText[19].text = mGameData.currentLanguageDic["cabbage"];
        hoodleNameText[20].text = mGameData.currentLanguageDic["BallText"];
    }

    /// <summary>
    /// Switches sub-panels: 0 shows the gem shop and refreshes the video button, 1 shows the ball
    /// shop, 2 shows the effect shop; any other value only re-resolves the references.
    /// </summary>
    public void ShowShopOrBallPanel(int index)
    {
        // The panels are looked up again on every call, so the references are set no matter which
        // lifecycle method has run.
        ballPanel = transform.Find("BG/Hoodle").gameObject;
        shopPanel = transform.Find("BG/Gen").gameObject;
        if (_BoomEffectPanle == null)
            _BoomEffectPanle = transform.Find("BG/BoomEffect").gameObject;
        if (index == 0){
            UnityAdsAndAdmob._ins.JudgeHasVedio(() =>
            {
                loadingImage.SetActive(false);
                vedioButton.interactable = true;
                VedioImage.sprite = vedioSprite[0];

            }, () => { loadingImage.SetActive(true); vedioButton.interactable = false; VedioImage.sprite = vedioSprite[1]; });
            shopPanel.SetActive(true);
			ballPanel.SetActive (false);
            _BoomEffectPanle.SetActive(false);
        }
		else if (index == 1)
        {
            shopPanel.SetActive(false);
            ballPanel.SetActive(true);
            _BoomEffectPanle.SetActive(false);
        }
        else if (index == 2)
        {
            shopPanel.SetActive(false);
            ballPanel.SetActive(false);
            _BoomEffectPanle.SetActive(true);
        }
    }
}
