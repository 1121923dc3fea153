/*
 * Star-rating panel: Awake wires the close, later and continue buttons and caches start positions,
 * Start binds each star button to its index, and UpdateLanguage resets the panel and fills its
 * texts. Picking fewer than five stars starts a two-second timer, ticked in Update, that logs the
 * rating and closes the panel. Picking the fifth star locks the stars and shows the later and
 * continue buttons. Continue grants 20 gems and opens the reward popup and a store page.
 */
using GameBasic;
using UnityEngine;
using UnityEngine.UI;

public class UIEvaluatePanel : BaseView
{

    public Text m_AssetText;
    public Text m_ContentText;
    public Image m_Text_StarsImage;
    public Image m_Text_DiamondImage;
    public Button m_CloseBut;
    public Button m_NextTimeBut;
    public Text m_NextTimeBut_Text;
    public Button m_ContinueBut;
    public Text m_ContinueBut_Text;
    public UIEvaluateStarsButton[] m_StarsArray;
    public RectTransform m_Finger;

    UIEvaluateStarsButton m_LastStars; //最后一个星星按钮的引用
    Vector2 m_FingerStartPos; //手指初始位置
    /// <summary>
    /// Pending auto-close after a low rating; null means no timer is running, and Update ticks it
    /// only while it is set.
    /// </summary>
    GameBasic.TimedAction m_DelayClose; //延时关闭面板

    Vector2 m_Text_StarsImagePos; //赞赏图片初始位置
    Vector2 m_Text_DiamondImagePos; //钻石图片初始位置
    public Sprite diamond;
    /// <summary>
    /// Gate for star clicks: set true on reset and false once the fifth star is chosen, so star
    /// clicks after that are ignored.
    /// </summary>
    private bool m_ButControl = false;
    private int m_StarsCount;
    InitAdvertiseSize size;
    public override void OnEnter()
    {
        base.OnEnter();
    }

    public override void OnExit()
    {
        base.OnExit();

    }

    void Awake()
    {

        m_NextTimeBut.onClick.AddListener(() =>
        {
            UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Evaluate_Event", "Click_NextTime");
            GameController._instance.pm.CloseCurrentPanel();
        }); ;

        m_ContinueBut.onClick.AddListener(() =>
        {
            UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Evaluate_Event", "Click_ToGP");
            GameController._instance.pm.CloseCurrentPanel();
            size = UnityAdsAndAdmob._ins._advertisementsSize;
            mGameData.CurrentGems += 20;
            mGameData.isPlayAdForSettlement = true;
            Sprite[] ItemSprite = { diamond };
            int[] ItemNum = { 20 };
            GameController._instance.OpenUIAwardTip(1, ItemSprite, ItemNum);
            mGameData.canShowAccess = true;
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.game.Brickcrusher");
        });
        m_CloseBut.onClick.AddListener(() =>
        {
            UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Evaluate_Event", "Click_Close");
            // Closing logs the stars chosen, zero when none was chosen.
            UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Evaluate_Event", "Star_" + m_StarsCount);
            size = UnityAdsAndAdmob._ins._advertisementsSize;
            GameController._instance.pm.CloseCurrentPanel();
        });

        // Assumes at least one star in the array; an empty array throws here.
        m_LastStars = m_StarsArray[m_StarsArray.Length - 1];
        // Cached once so each reset returns the finger to its authored spot after the five-star
        // branch has moved it.
        m_FingerStartPos = m_Finger.transform.localPosition;

        // Original anchored positions are kept so ImageOffSet always offsets from them, never from
        // a previously shifted position.
        m_Text_StarsImagePos = m_Text_StarsImage.rectTransform.anchoredPosition;
        m_Text_DiamondImagePos = m_Text_DiamondImage.rectTransform.anchoredPosition;
    }

    void Start()
    {

        // Each index is passed by value into its own listener, so star i always reports i even
        // though the loop variable keeps changing.
        for (int i = 0; i < m_StarsArray.Length; i++)
            AddStarsButtonOnClick(m_StarsArray[i], i);

    }

    /// <summary>
    /// 初始化状态 重新生成
    /// </summary>
    void InitState()
    {
        ReStartStarsButton();
        SetImageOffSet();


    }

    // Update is called once per frame
    void Update()
    {

        if (m_DelayClose != null)
            m_DelayClose.Update();
    }

    /// <summary>
    /// 重置星星按钮 //打开面板状态重置
    /// </summary>
    void ReStartStarsButton()
    {
        m_ButControl = true;
        m_DelayClose = null;
        m_StarsCount = 0;
        for (int i = 0; i < m_StarsArray.Length; i++)
        {
            m_StarsArray[i].m_StarsMask.gameObject.SetActive(false);
        }
        m_NextTimeBut.gameObject.SetActive(false);
        m_ContinueBut.gameObject.SetActive(false);

        m_Finger.transform.localPosition = m_FingerStartPos;
    }

    /// <summary>
    /// 添加按钮事件处理
    /// </summary>
    /// <param name="item"></param>
    /// <param name="index"></param>
    void AddStarsButtonOnClick(UIEvaluateStarsButton item, int index)
    {
        item.m_StarsButton.onClick.AddListener(() =>
        {
            StarsButtonOnClick(index);
        });
    }

    /// <summary>
    /// 点击事件处理回调
    /// </summary>
    /// <param name="index"></param>
    void StarsButtonOnClick(int index)
    {
        if (!m_ButControl)
            return;

        // Drops any earlier pending close, so a new pick within two seconds restarts the countdown
        // instead of closing on the older rating.
        m_DelayClose = null;
        m_StarsCount = index + 1;

        // Masks for stars 0 through index are turned on and the rest off. Clicking index 2 lights
        // three stars and clears the fourth and fifth.
        for (int i = 0; i < m_StarsArray.Length; i++)
        {
            if (i < index + 1)
            {
                if (!m_StarsArray[i].m_StarsMask.gameObject.activeSelf)
                    m_StarsArray[i].m_StarsMask.gameObject.SetActive(true);
            }
            else
            {
                if (m_StarsArray[i].m_StarsMask.gameObject.activeSelf)
                    m_StarsArray[i].m_StarsMask.gameObject.SetActive(false);
            }
        }

        // Index 4 is the fifth star. With fewer than five stars in the array this branch never
        // runs, and every pick auto-closes.
        if (index == 4)
        {
            m_NextTimeBut.gameObject.SetActive(true);
            m_ContinueBut.gameObject.SetActive(true);
            // Swaps the prompt to the "Content" entry; UpdateLanguage restores "ContentTip" on the
            // next reset.
            m_ContentText.text = mGameData.currentLanguageDic["Content"];
            OpenImage();
            m_ButControl = false;
            m_Finger.anchoredPosition = new Vector2(-50,50.0f); 
        }

        else
        {
            // The log uses the index captured here, so it records the rating that started this
            // timer.
            m_DelayClose = new GameBasic.TimedAction(() =>
            {
                UnityAdsAndAdmob.GameAnalyticsRememberForExtra("Evaluate_Event", "Star_" + (index + 1));
                size = UnityAdsAndAdmob._ins._advertisementsSize;
                GameController._instance.pm.CloseCurrentPanel();
                m_DelayClose = null;
            }, 2.0f);
        }
    }

    /// <summary>
    /// 设置图片偏移
    /// </summary>
    void SetImageOffSet()
    {
        // Non-English layouts shift the stars image by (114.5, 25) and the diamond by (117, 25);
        // English shifts only the diamond, by (25, -8).
        if (mGameData.language != "EN")
        {
            ImageOffSet(114.5f, 25, 117, 25);
        }
        else
            ImageOffSet(0, 0, 25, -8);
        CloseImage();
    }

    /// <summary>
    /// 图片偏移
    /// </summary>
    /// <param name="SoffsetX"></param>
    /// <param name="SoffsetY"></param>
    /// <param name="DoffsetX"></param>
    /// <param name="DoffSetY"></param>
    void ImageOffSet(float SoffsetX = 0, float SoffsetY = 0, float DoffsetX = 0, float DoffSetY = 0)
    {
        // Offsets are added to the cached originals, so repeated calls with (25, -8) still land at
        // original + (25, -8) and never accumulate.
        Vector2 StarsPos = m_Text_StarsImagePos;
        Vector2 DiamondPos = m_Text_DiamondImagePos;
        StarsPos = new Vector2(StarsPos.x + SoffsetX, StarsPos.y + SoffsetY);
        DiamondPos = new Vector2(DiamondPos.x + DoffsetX, DiamondPos.y + DoffSetY);

        m_Text_StarsImage.rectTransform.anchoredPosition = StarsPos;
        m_Text_DiamondImage.rectTransform.anchoredPosition = DiamondPos;
    }

    void OpenImage()
    {
        m_Text_StarsImage.gameObject.SetActive(true);
        m_Text_DiamondImage.gameObject.SetActive(true);
    }

    void CloseImage()
    {
        m_Text_StarsImage.gameObject.SetActive(false);
        m_Text_DiamondImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// 更新语言
    /// </summary>
    public void UpdateLanguage()
    {
        // InitState runs first, so the text assignments that follow overwrite whatever the
        // previous rating left in the content text.
        InitState();
        m_AssetText.text = mGameData.currentLanguageDic["Evaluate"];
        m_ContentText.text = mGameData.currentLanguageDic["ContentTip"];
        m_NextTimeBut_Text.text = mGameData.currentLanguageDic["Next"];
        m_ContinueBut_Text.text = mGameData.currentLanguageDic["GoTo"];
       
    }
}
