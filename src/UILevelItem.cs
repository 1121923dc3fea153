/*
 * One button in the level list. It shows a level number and stars, can be locked or unlocked, and
 * on click starts that level in LevelBattle mode. Start must run before clicks are handled, since
 * it registers the listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILevelItem : MonoBehaviour
{
    public int _LevelID;
    public int starCount;
    public Text _LevelText;
    public GameObject[] _Stars;
    public GameObject _Lock;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnItemClick);
    }

    public void OpenLock()
    {
        GetComponent<Button>().interactable = true;
        _Lock.SetActive(false);
        _LevelText.gameObject.SetActive(true);
    }

    public void Lock()
    {
        GetComponent<Button>().interactable = false;
        _Lock.SetActive(true);
        _LevelText.gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void DontShow()
    {
        gameObject.SetActive(false);
    }

    public void UpdateItemInfo()
    {
        // The object is renamed to Level plus its id, such as Level3, which is how scene paths
        // reach it.
        name = "Level" + _LevelID;
        _LevelText.text = _LevelID.ToString();
        // The star count comes from saved data keyed by the id as text; with no entry, the stars
        // stay as they were.
        if (mGameData.DBJdata.ContainsKey(_LevelID.ToString()))
        {
            OnInit(mGameData.DBJdata.GetJsonObject(_LevelID.ToString()).GetInt("ScoreStar"));
        }
    }

    public void OnInit(int scoreStar)
    {
        for (int i = 0; i < _Stars.Length; i++)
        {
            // Shows the first scoreStar stars, so 2 out of 3 turns on the first two.
            _Stars[i].SetActive(i < scoreStar);
        }
    }

    private void OnItemClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // Level ids start at 1 and currentLevel starts at 0, so Level3 sets 2.
        mGameData.currentLevel = _LevelID - 1;
        PanelManager.instance.uiSettlement.EnterNextLevel();
        mGameData.mGameModel = GameModel.LevelBattle;
        GameController._instance.mapRoot.shootGun.InitBallList(mGameData.initballNum);
    }
}
