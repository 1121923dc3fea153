/*
 * Runs the member reward panel. Each frame while a paragraph is set, it shows either an active
 * claim button or a greyed button with a countdown. When the countdown ends, it asks the parent
 * UIMemberParaph to re-judge the paragraph and sets hasReward from the result. Claiming grants the
 * award through UIMain, then restarts the countdown, records the date and saves player data. Awake
 * also builds one list item per sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class MemberPanel : MonoBehaviour {

    public Text caculateTimeText;
    public Button rewardButton;
    public Button closeButton;

    public Image rewardImage;
    public UIMain _uiMain;

    #region 段落列表的变量
    public GameObject itemPre;
    public Sprite[] itemSprite;
    public Transform itemParents;
    #endregion

    #region 段落的变量
    public UIMemberParaph _uiMeberParaph;
    #endregion
    
    void Awake()
    {
        _uiMain = PanelManager.instance.uiMain;
        // Requires a UIMemberParaph on the direct parent. Update calls it when the countdown
        // finishes.
        _uiMeberParaph = transform.parent.GetComponent<UIMemberParaph>();
        //每段结束后的点击按钮的回调

        rewardButton.onClick.AddListener(()=>{
            // Clicks do nothing unless a reward is pending.
            if (mGameData.hasReward)
            {
                PanelManager.instance.uiMain.ParaphAward();
                // Restarting the countdown, recording the date and saving all run inside the
                // callback given to GainParaphTime, so they happen only when that call invokes it.
                _uiMain.GainParaphTime(new CommonWorkFlow.Callback(() =>
                {
                    CaluateTime();
                    // Stores the claim date as year, mouth and day joined by '/'.
                    mGameData.ParagraphTimeStr = _uiMain.year + "/" + _uiMain.mouth + "/" + _uiMain.day;
                    DataManager.SavePlayerDataNormal();
                }));
                
            }
            
        });

        closeButton.onClick.AddListener(()=>{
            mGameData.OnMemberPanel = false;
            GameController._instance.pm.CloseCurrentPanel();
            PanelManager.instance.uiMain.isOpenBanner = false;
        });

        //设计UI的时候注意美术给的可用图片的数量
        for (int i = 0; i < itemSprite.Length; i++)
        {
            // Items are created in sprite order, so the i-th new child under itemParents shows
            // itemSprite[i]. An empty array creates no items.
            GameObject itemGo = GameObject.Instantiate(itemPre, itemParents);
            //给每一个段落设置素材
            Image itemImageGo = itemGo.GetComponent<Image>();
            itemImageGo.sprite = itemSprite[i];
           
        }
    }

    /// <summary>
    /// 结算倒计时
    /// </summary>
    public void CaluateTime()
    { 
         // Starts TimeCountDown from UIMain's current hour, min and sec values, writing into
         // caculateTimeText.
         TimeCountDown.InitTime("GMT\n", caculateTimeText,_uiMain.hour,_uiMain.min,_uiMain.sec);
    }

    void Update()
    {
        // While Paragraph is null or empty nothing here runs, so the button keeps the state it
        // last had.
        if (mGameData.Paragraph != string.Empty && mGameData.Paragraph != null)
        {
            if (mGameData.hasReward)
            {
                // The interactable check makes the switch happen once. The countdown is closed
                // only on the frame the button turns on, not on every frame.
                if (!rewardButton.interactable)
                {
                    rewardButton.interactable = true;
                    TimeCountDown.CloseTime();
                }
                rewardImage.material.DisableKeyword("IMAGE_GREY_ON");
                // Any language other than "EN" gets the Chinese label at the larger font size.
                if (mGameData.language == "EN")
                {
                    caculateTimeText.fontSize = 80;
                    caculateTimeText.text = "Rewards";
                }
                else
                {
                    caculateTimeText.fontSize = 145;
                    caculateTimeText.text = "领取";
                }
               
            }
            else 
            {
                if (rewardButton.interactable)
                {
                    rewardButton.interactable = false;
                }
                rewardImage.material.EnableKeyword("IMAGE_GREY_ON");
                caculateTimeText.fontSize = 80;
                // After re-judging, hasReward follows whether Paragraph is still set. For example,
                // if judging clears Paragraph, the reward stays off and this whole branch stops
                // running.
                if (TimeCountDown.FinishTimeDown())
                {
                    //判断段落是否结束
                    _uiMeberParaph.JudgeParaphDateTime();
                    
                    
                    if(mGameData.Paragraph != string.Empty && mGameData.Paragraph != null)
                    {
                        mGameData.hasReward = true;
                    }
                    else
                    {                        
                        mGameData.hasReward = false;
                    }


                }
            }

        }
    }

    /// <summary>
    /// Restores the claimable look without changing hasReward. The label is always the Chinese
    /// text, and the font size is left as it is.
    /// </summary>
    public void InitButtonAndText()
    {
        rewardButton.interactable = true;
        rewardImage.material.DisableKeyword("IMAGE_GREY_ON");
        caculateTimeText.text = "领取";
    }
}
