/*
 * Runs the in-game pause panel: continue, restart, go home, remove ads, and a button that plays a
 * video ad to grant five extra balls. Awake finds the video button and its image, and Start finds
 * the remaining buttons and wires every click handler. InitButton greys or enables the video
 * button based on currentPlusCount and ad availability. The click handlers update shared mGameData
 * flags and either return to the battle view matching mGameModel or open the settlement panel in a
 * given mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using DG.Tweening;

public class UISetting : BaseView {

    /// <summary>
    /// These three buttons and NOADSButton are only assigned in Start, so nothing may use them
    /// before Start has run.
    /// </summary>
    private Button continueButton;
    private Button restartButton;
    private Button goHomeButton;
    public Button vedioButton;
	public Image vedioImage;
    GameObject dialog;
    public Sprite addBallImage;
    private Button NOADSButton;
    public GameObject loadingImage;
    public override void OnEnter()
    {
        base.OnEnter();
        // NOADSButton stays usable only when both isNoADS and isADSShow are true. The null check
        // covers an OnEnter that comes before Start has assigned the button.
        if (!UnityAdsAndAdmob.isNoADS || !UnityAdsAndAdmob.isADSShow)
        {
            if(NOADSButton!=null)
            NOADSButton.interactable = false;
        }
    }

    public override void OnExit()
    {
        base.OnExit();
     
    }

    void Awake( )
    {
		// Found in Awake rather than Start, so InitButton can use the button and image as soon as
		// the panel wakes.
		vedioButton =transform.Find ("ViedioPBall").GetComponent<Button> ();
		vedioImage = vedioButton.transform.Find ("Image").GetComponent<Image> ();
    }

    void Start () {
        continueButton = transform.Find("BtnContinue").GetComponent<Button>();
        restartButton = transform.Find("BtnReStart").GetComponent<Button>();
        goHomeButton = transform.Find("BtnGoHome").GetComponent<Button>();
       

        NOADSButton = transform.Find("NOADSButton").GetComponent<Button>();

        dialog = transform.parent.Find("UISettlement/dialog").gameObject;
        continueButton.onClick.AddListener(OnContinueButtonClick);
        restartButton.onClick.AddListener(OnRestartButtonClick);
        goHomeButton.onClick.AddListener(OnGoHomeButtonClick);
        vedioButton.onClick.AddListener(OnVedioButtonClick);
        NOADSButton.onClick.AddListener(OnNOADSButtonClick);

        if (!UnityAdsAndAdmob.isADSShow || !UnityAdsAndAdmob.isNoADS)
        {
            NOADSButton.interactable = false;
        }
    }
   
    void OnNOADSButtonClick()
    {
        UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Gaming_RemoveADS", "Pause");
        UnityAdsAndAdmob.NoAdsForPanel(new Button[] {NOADSButton});
    }
    public void InitButton()
    {
        // Once balls have been granted and currentPlusCount is positive, the button stays greyed
        // with the loading image shown. No ad check is made in that case.
        if (mGameData.currentPlusCount > 0)
        {

            vedioButton.interactable = false;
			vedioImage.material.EnableKeyword ("IMAGE_GREY_ON");
			loadingImage.SetActive (true);
        }
        else
        {
            // The first callback enables the button and clears the grey keyword. The second
            // disables it, greys it and shows the loading image.
            UnityAdsAndAdmob._ins.JudgeHasVedio(() =>
            {
                vedioButton.interactable = true;
				vedioImage.material.DisableKeyword ("IMAGE_GREY_ON");
				loadingImage.SetActive (false);
            }, () => {
                vedioButton.interactable = false;
				vedioImage.material.EnableKeyword ("IMAGE_GREY_ON");
				loadingImage.SetActive (true);
            });
        }

    }

    /// <summary>
    /// 这里是免费看视频加载球的按钮
    /// </summary>
    void OnVedioButtonClick()
    {
        mGameData.isPlayVedio = false;
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            UnityAdsAndAdmob.GameAnalyticsRememberForVedio("Gaming_Pause_Add5Ball");

        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            UnityAdsAndAdmob.GameAnalyticsRememberForVedio("Treasure_Pause_Add5Ball");

        }


        // isPlayVedio was cleared above, so this block runs unless the analytics calls change the
        // flag. The button is disabled and greyed before the ad is requested.
        if (!mGameData.isPlayVedio) {
            loadingImage.SetActive (true);
            vedioButton.interactable = false;
			vedioImage.material.EnableKeyword ("IMAGE_GREY_ON");
			UnityAdsAndAdmob._ins.ShowExtraVedio (() => {
				mGameData.isPlayAdForSetting = true;
                mGameData.currentPlusCount += 5;//加5个球
                // After adding 5, the count is positive whenever it was at least -4 before. The
                // whole count is passed along, so a count of 5 before a second grant sends 10.
                if(mGameData.currentPlusCount > 0)//the count every plus is 5
                {
                    mGameData.OnBattle = true;//不播放动画
                    GameController._instance.mapRoot.AddSmallBallInRound(mGameData.currentPlusCount);
                    mGameData.OnBattle = false;
                }
                mGameData.awardLevel = mGameData.currentLevel;
                GameController._instance.OpenUIAwardTip(DropType.AWARD_BALL, new Sprite[]
                {
                    addBallImage,
                }, new int[]
                {
                    5,
                });
                mGameData.awardBallLevel = mGameData.currentLevel;
                // The award tip shows one sprite and the number 5, which matches the amount just
                // added.
                mGameData.awardBallCount = 0;
            }, null, 16);
        }

        // The flag is read again after ShowExtraVedio. The reward video runs only if the flag is
        // still false at that point.
        if (!mGameData.isPlayVedio)
        {
            UnityAdsAndAdmob._ins.ShowRewardVedio((state) =>
            {
                if (state == 1)
                {
                    // The reward is granted only when state is 1 and fewer than five balls are
                    // already added. For example, 0 becomes 5, while 5 or more grants nothing.
                    // Here the tip opens before the balls are placed, the reverse of the order
                    // used above.
                    if (mGameData.currentPlusCount < 5)
                    {
                        mGameData.isPlayAdForSetting = true;
                        vedioButton.interactable = false;
						vedioImage.material.EnableKeyword("IMAGE_GREY_ON");
                        mGameData.currentPlusCount += 5;//加5个球

                        mGameData.awardLevel = mGameData.currentLevel;
                        GameController._instance.OpenUIAwardTip(DropType.AWARD_BALL, new Sprite[]
                        {
                            addBallImage,
                        }, new int[]
                        {
                            5,
                        });
                        mGameData.awardBallLevel = mGameData.currentLevel;
                        mGameData.awardBallCount = 0;

                        if (mGameData.currentPlusCount> 0)//the count every plus is 5
                        {

                            mGameData.OnBattle = true;//不播放动画
                            GameController._instance.mapRoot.AddSmallBallInRound(mGameData.currentPlusCount);
                            mGameData.OnBattle = false;
                        }
                    }
                } 
            });
        }
    }

    public void OnContinueButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // Removes this panel from the shared open-panel list before the battle view is reopened.
        if (mGameData.panelList.Contains(gameObject))
        {
            mGameData.panelList.Remove(gameObject);

        }

        mGameData.OnBattle = true;
        PanelManager.instance.uiBattle.isBack = true;
        // Restores normal time scale before the battle view for the current mode is opened.
        // C_Battle is handled here, although the analytics calls elsewhere only cover LevelBattle
        // and H_Battle.
        Time.timeScale = 1;
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            GameController._instance.OpenUIBattle();
            
        } else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            GameController._instance.OpenUIH_Battle();
        } else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            GameController._instance.OpenUILoopBattle();
        }
    }

    //重新开始游戏
    void OnRestartButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");

        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            UnityAdsAndAdmob.GameAnalyticsRememberFor9("Gaming_Pause", "Click_Restart");

        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            UnityAdsAndAdmob.GameAnalyticsRememberFor20("Treasure_Pause", "Click_Restart");

        }
        GameController._instance.mapRoot._IsDie = false;
        UnityAdsAndAdmob.ShowBanner();


        PanelManager.instance.uiBattle.isBack = true;
        // The settlement panel is opened first, and then set up on
        // PanelManager.instance.uiSettlement with mode 1 and isResult false.
        GameController._instance.OpenUISettlement();
        PanelManager.instance.uiSettlement.Judge(1);
        PanelManager.instance.uiSettlement.isResult = false;
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            // The movngCtrl object on the battle UI is hidden only in LevelBattle mode.
            PanelManager.instance.uiBattle.movngCtrl.SetActive(false);
        }
        gameObject.SetActive(false);
    }
    //回到主页
    void OnGoHomeButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");

        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            UnityAdsAndAdmob.GameAnalyticsRememberFor9("Gaming_Pause", "Click_MainMenu");

        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            UnityAdsAndAdmob.GameAnalyticsRememberFor20("Treasure_Pause", "Click_MainMenu");

        }
        // Follows the restart path but passes mode 2 to the settlement panel. It does not show the
        // banner or reset isResult.
        PanelManager.instance.uiBattle.isBack = true;
        GameController._instance.mapRoot._IsDie = false;
        GameController._instance.OpenUISettlement();
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.movngCtrl.SetActive(false);
        }
        PanelManager.instance.uiSettlement.Judge(2);
        gameObject.SetActive(false);

    }
}
