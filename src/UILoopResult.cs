/*
 * Shows the loop mode result. Awake finds the texts and buttons and routes the restart and home
 * clicks to Judge with 1 and 2. OnEnter stores and saves a new best score, then fills in the
 * localized title, the score and the best.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoopResult : BaseView
{
    private Text resultText;
    private Text resultScore;
    private Text maxScore;
    private Button restartButton;
    private Button homeButton;

    public override void OnEnter()
    {
        base.OnEnter();
        // The test is strictly greater, so a score that only equals the best neither changes nor
        // saves it.
        if (mGameData.CurrentScore > mGameData.MaxScore)
        {
            mGameData.MaxScore = mGameData.CurrentScore;
            DataManager.SavePlayerDataNormal();
        }
        resultText.text = mGameData.currentLanguageDic["LoopResult"];
        resultScore.text = mGameData.CurrentScore.ToString();
        maxScore.text = mGameData.MaxScore.ToString();
    }

    private void Awake()
    {
        resultText = transform.Find("Result/Text").GetComponent<Text>();
        resultScore = transform.Find("Result/CurretScore").GetComponent<Text>();
        maxScore = transform.Find("Result/MaxScore").GetComponent<Text>();
        restartButton = transform.Find("Result/ReStart").GetComponent<Button>();
        homeButton = transform.Find("Result/Home").GetComponent<Button>();
        restartButton.onClick.AddListener(() => Judge(1));
        homeButton.onClick.AddListener(() => Judge(2));
    }

    /// <summary>
    /// Clears the map root's die flag, opens the settlement panel and passes the choice to it, then
    /// marks it as reached from this result.
    /// </summary>
    private void Judge(int i)
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.mapRoot._IsDie = false;
        GameController._instance.OpenUISettlement();
        PanelManager.instance.uiSettlement.Judge(i);
        PanelManager.instance.uiSettlement.isResult = true;
    }
}
