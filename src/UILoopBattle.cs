/*
 * Runs the loop battle HUD. Awake finds the texts, slider, buttons and panels by child path. Start
 * then sends the stop button to the battle screen's handler and the preview button to
 * OnPreviewOKButtonClick. ShowPreview readies the map root and shows the preview panel. Confirming
 * the preview sets isFirst, marks the battle as running, swaps the bottom bar to the props and
 * hides the map preview. Outside calls refresh the ball count and score.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UILoopBattle : BaseView
{
    private Text ballCountText;
    private Text currentScore;
    private Slider battleScoreSlider;
    private Button stopButton;
    private Button previewOKButton;
    private GameObject previewPanel;
    private GameObject dropDown;
    private GameObject bottomProp;

    public bool isFirst;

    /// <summary>
    /// A child path that is missing makes GetComponent throw here, before Start adds listeners to
    /// these buttons.
    /// </summary>
    private void Awake()
    {
        ballCountText = transform.Find("BallCountText").GetComponent<Text>();
        currentScore = transform.Find("TopPlane/BG/TitleScore").GetComponent<Text>();
        battleScoreSlider = transform.Find("TopPlane/BG/StarScorll/Image").GetComponent<Slider>();
        stopButton = transform.Find("TopPlane/BG/Stop").GetComponent<Button>();
        previewPanel = transform.Find("PerviewPlane").gameObject;
        previewOKButton = transform.Find("PerviewPlane/Button").GetComponent<Button>();
        dropDown = transform.Find("BottomPlane/BG/DropDown").gameObject;
        bottomProp = transform.Find("BottomPlane/BG/BottomProp").gameObject;
    }

    private void Start()
    {
        stopButton.onClick.AddListener(PanelManager.instance.uiBattle.OnStopButtonClick);
        previewOKButton.onClick.AddListener(OnPreviewOKButtonClick);
    }

    public void ShowPreview()
    {
        Time.timeScale = 1;
        mGameData.mGameModel = GameModel.C_Battle;
        GameController._instance.mapRoot.isFinish = true;
        GameController._instance.mapRoot.diamondCount = 0;
        GameController._instance.mapRoot.shootGun.isCollectBall = false;
        PanelManager.instance.uiSettlement.isBack = false;
        previewPanel.SetActive(true);
    }

    private void OnPreviewOKButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        isFirst = true;
        previewPanel.SetActive(false);
        mGameData.OnBattle = true;
        ShowBottmBar(1);
        GameController._instance.mapRoot.HidePreview();
    }

    /// <summary>
    /// Index 1 shows the prop bar and slides it to the local origin, while the drop-down is hidden
    /// and moved 220 units down. Index 2 does the reverse, and any other index does nothing. The
    /// bar being hidden is deactivated at once, so its slide is not seen.
    /// </summary>
    public void ShowBottmBar(int index)
    {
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
    /// The text is hidden first, so a call with isShow false leaves it hidden. While isFirst is
    /// set, pos is ignored and the text goes to world (2.5, 1.13). Otherwise it sits 0.4 above pos.
    /// </summary>
    public void ShowBallCount(Vector2 pos, int count, bool isShow)
    {
        ballCountText.gameObject.SetActive(false);
        if (isShow)
        {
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
    }

    public void ShowScore()
    {
        currentScore.text = mGameData.CurrentScore.ToString();
        // The float cast avoids integer division, so a score of 30 with a max of 120 gives 0.25.
        battleScoreSlider.value = mGameData.CurrentScore / (float)mGameData.MaxScore;
    }

    public void ReSetScore()
    {
        currentScore.text = "0";
    }

    public void ReStarScroll()
    {
        battleScoreSlider.value = 0;
    }
}
