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
        name = "Level" + _LevelID;
        _LevelText.text = _LevelID.ToString();
        if (mGameData.DBJdata.ContainsKey(_LevelID.ToString()))
        {
            OnInit(mGameData.DBJdata.GetJsonObject(_LevelID.ToString()).GetInt("ScoreStar"));
        }
    }

    public void OnInit(int scoreStar)
    {
        for (int i = 0; i < _Stars.Length; i++)
        {
            _Stars[i].SetActive(i < scoreStar);
        }
    }

    /// <summary>
    /// Starts this level as UISettlement.EnterNextLevel starts the next one. Lock makes the button
    /// not interactable, so a locked item ignores the click.
    /// </summary>
    private void OnItemClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        mGameData.currentLevel = _LevelID;
        GameController._instance.mapRoot.CountReborn = 1;
        GameController._instance.mapRoot._IsDie = false;

        PanelManager.instance.uiBattle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);
        GameController._instance.OpenUIBattle();
        PanelManager.instance.uiBattle.ReStarScroll();
        mGameData.gainScore = 0;
        mGameData.CurrentScore = 0;
        mGameData.successStars = 0;

        string str = GameController._instance.mapRoot.levelBuilder.GetLevelData("level" + mGameData.currentLevel);
        GameController._instance.mapRoot.NextLevel();
        GameController._instance.mapRoot.DesPreview();
        string battleTreasureStr = GameController._instance.mapRoot.levelBuilder.GetBattleData("level" + mGameData.currentLevel);
        SimpleJson.JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject(battleTreasureStr) as SimpleJson.JsonObject;
        mGameData.oneStar = int.Parse(jsonObject.GetString("OneStart"));
        mGameData.twoStar = int.Parse(jsonObject.GetString("TwoStart"));
        mGameData.threeStar = int.Parse(jsonObject.GetString("ThreeStart"));
        if (jsonObject.GetString("BallNumb").Equals(string.Empty))
        {
            mGameData.initballNum = 60;
        }
        else
        {
            mGameData.initballNum = int.Parse(jsonObject.GetString("BallNumb"));
        }

        GameController._instance.mapRoot.levelBuilder.LoadLevelUsingStr(str);

        PanelManager.instance.uiBattle.ShowPreview();
        GameController._instance.mapRoot.shootGun.InitBallList(mGameData.initballNum);
        GameController._instance.mapRoot.OnBattle();
        GameController._instance.mapRoot.ShowDiamond();
        PanelManager.instance.uiBattle.ReSetScore();
        Umeng.GA.StartLevel("Level-" + mGameData.currentLevel.ToString());
    }
}
