/*
 * Holds the game's shared state as static fields, plus a small countdown component. mGameData
 * keeps JSON data, player inventories, level and score numbers, lookup tables and UI flags, which
 * any script can read or write without an instance. H_BattleGift and LoopBattle are serializable
 * records held in those tables. TimeCountDown is a MonoBehaviour. InitTime sets its clock, and
 * Update advances it, writes it into a UI Text and stops once it reads 00:00:00. The clock only
 * moves while mGameModel is GameModel.UILevel.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 游戏数据
/// </summary>
public class mGameData
{
    /// <summary>
    /// 前端数据
    /// </summary>
    public static SimpleJson.JsonObject DBJdata;
	/// <summary>
	/// 前端数据
	/// </summary>
	public static SimpleJson.JsonObject UIStarDBJdata;

	/// <summary>
	/// 存储数据
	/// </summary>
	public static SimpleJson.JsonObject DBPlayerData;
    /// <summary>
    /// 球身
    /// </summary>
    public static Dictionary<string, bool> DBBallPerfabs = new Dictionary<string, bool>();
    /// <summary>
    /// 道具数量
    /// </summary>
    public static Dictionary<string, int> DBPropNums = new Dictionary<string, int>();
    /// <summary>
    /// 爆炸特效
    /// </summary>
    public static Dictionary<string, bool> DBBoomPerfabs = new Dictionary<string, bool>();
    /// <summary>
    /// 签到领取时间
    /// </summary>
    public static string SignInTimer = string.Empty;
    public static bool hasDropPoint = false;
    public static bool isAward = false;
    /// <summary>
    /// 是否是第一次进入游戏
    /// </summary>
    public static bool isFirst = true;
    public static bool first = false;
    public static bool isPlayVedio;
    public static bool isPlayAdForSetting;
    public static bool isPlayAdForSettlement;
    public static bool canShowAccess;
    public static bool isNewplayer = false;
    public static bool hasReward;
    public static int awardStarCount;
    public static int awardBallLevel;
    public static int awardBallCount;
    public static int freeTrailDays;
    /// <summary>
    /// 钻石数量
    /// </summary>
    public static int CurrentGems
    {
        get
        {
            // The gem count is kept as a string and parsed on every read. The setter stores
            // value.ToString(), so 150 is kept as "150" and read back as 150.
            return int.Parse(_currentGems);
        }
        set
        {
            _currentGems = value.ToString();
        }
    }
    /// <summary>
    /// 当前签到次数
    /// </summary>
    public static int CurrentSignInTimes
    {
        get
        {
            // This works the same way as CurrentGems: the value is parsed from the private string
            // that the setter fills with value.ToString().
            return int.Parse(_currentSignInTimes);
        }
        set
        {
            _currentSignInTimes = value.ToString();
        }
    }
    public static bool isSign;
    /// <summary>
    /// Both backing strings start at "0", so a read before any write parses to 0 instead of
    /// failing.
    /// </summary>
    private static string _currentGems = "0";
    private static string _currentSignInTimes = "0";
    /// <summary>
    /// dropPoint starts at the same (0, -4) as Origin.
    /// </summary>
    public static Vector2 dropPoint = new Vector2(0, -4);

    /// <summary>
    /// 球的原始生成点
    /// </summary>
    public static Vector2 Origin = new Vector2(0, -4);

    /// <summary>
    /// 当前进入战斗状态
    /// </summary>
    public static bool OnBattle = false;
    /// <summary>
    /// 在回调界面记录一下当前界面，之后再回退。
    /// </summary>
    public static bool OnMemberPanel;
    public static GameModel mGameModel = GameModel.UILevel;
    /// <summary>
    /// 当前球的配置
    /// </summary>
    public static int CurrentBallPerfabs = 0;

    /// <summary>
    /// 当前爆炸特效样式
    /// </summary>
    public static int CurrentBoomEffectPerfab = 0;
    /// <summary>
    /// 小球的数量
    /// </summary>
    public static int BallNum = 0;

    /// <summary>
    /// 方块生命数值
    /// </summary>
    public static int squareScore = 0;
    /// <summary>
    /// 获得星星的条件
    /// </summary>
    public static int oneStar = 1;
    public static int twoStar = 0;
    public static int threeStar = 0;
    /// <summary>
    /// 消耗球的数量
    /// </summary>
    public static int initballNum = 0;
    /// <summary>
    /// 游戏倒计时时间
    /// </summary>
    public static int remainHour = 23;
    public static int remainMinute = 0;
    /// <summary>
    /// 开启时间
    /// </summary>
    public static int OpenGiftTimeHour = -1;
    public static int OpenGiftTimerMinute = -1;
    public static int OpenGiftTimerSecond = 0;
    public static int OpenGiftTimeDay = -1;
    /// <summary>
    /// 关卡胜利条件时候的星星数量
    /// </summary>
    public static int successStars = 0;
    /// <summary>
    /// 得到分数相关 总分数
    /// </summary>
    public static int TotalScore = 0;
    /// <summary>当前分数</summary>
    public static int CurrentScore = 0;
    /// <summary>最大分数</summary>
    public static int MaxScore = 0;
    /// <summary>当前关卡</summary>
    public static int currentLevel = 0;
    /// <summary>
    /// 最大关卡
    /// </summary>
    public static int maxLevelID = 0;
    public static int awardLevel = 0;
    public static int gainScore = 0;
    public static int currentPlusCount = 0;
    public static float buttonSpeed = 0.3F;
    public static Dictionary<string, string> gameDataDic = new Dictionary<string, string>();
    public static Dictionary<string, string> gameBattleLevel = new Dictionary<string, string>();
    public static Dictionary<string, string> gameH_Battle = new Dictionary<string, string>();
    public static Dictionary<string, string> gameH_BattleGift = new Dictionary<string, string>();
    public static Dictionary<int, H_BattleGift> rewardDic = new Dictionary<int, H_BattleGift>();
    //read LoopBattle
    public static Dictionary<string, LoopBattle> loopBattleDic = new Dictionary<string, LoopBattle>();
    public static Dictionary<string, int> loopDurabilityDic = new Dictionary<string, int>();
    public static Dictionary<string, string> languagesENDic = new Dictionary<string, string>();
    public static Dictionary<string, string> languagesCNDic = new Dictionary<string, string>();
    /// <summary>
    /// Unlike the two language tables above, this one has no initializer, so it stays null until
    /// something assigns it, and indexing it before then throws.
    /// </summary>
    public static Dictionary<string, string> currentLanguageDic;
    /// <summary>
    /// 字段翻译显示(EN or CN)
    /// </summary>
    public static string language = "EN";
    //最后的段落内容
    public static string Paragraph = string.Empty;
    public static string ParagraphTimeStr = "NO";
    public static string ParagraphDateTime = string.Empty;
    public static Dictionary<string, Transform> currentLevelSquare = new Dictionary<string, Transform>();
    public static List<GameObject> panelList = new List<GameObject>();
    public static bool isCancelScription;
    public static int MAXLEVELCOUNT;
    /// <summary>
    /// Every member is static, so an instance carries no state.
    /// </summary>
    public mGameData()
    {

    }
}
[System.Serializable]
//星级对应的礼包；
public class H_BattleGift
{
    /// <summary>
    /// star level
    /// </summary>
    public int id;
    /// <summary>
    /// Gift
    /// </summary>
    public int score; 
    public int[] rewardID; 
    public int[] rewardCount;
    /// <summary>
    /// Both arrays are created with five slots, each starting at zero.
    /// </summary>
    public H_BattleGift()
    {
        rewardID = new int[5];
        rewardCount = new int[5];
    }
}
[System.Serializable]
public class LoopBattle
{
    public string ID;
    public int weight;
}
/// <summary>
/// 倒计时
/// </summary>
public class TimeCountDown : MonoBehaviour
{
    /// <summary>
    /// Timer holds the seconds elapsed in the current minute. Because it is static, every
    /// TimeCountDown component shares one clock.
    /// </summary>
    static float Timer;
    public static int hour,minute,second;
    public static string secondStr, minutesstr, hoursstr;
    public static bool requestTime;
    /// <summary>
    /// Only one Text is driven at a time, and a later InitTime call retargets it.
    /// </summary>
    static UnityEngine.UI.Text timeText;
    static string titleStr;
    void Update()
    {
        // This check comes before requestTime, so the clock pauses outside UILevel. Timer does not
        // grow there, so that time is never counted.
        if (mGameData.mGameModel != GameModel.UILevel) return;
        if (requestTime)
        {
            // InitTime sets Timer to the clock's second, so the countdown starts from the seconds
            // left in the current minute.
            Timer += Time.deltaTime;
            // When Timer passes 60 it is reset to 0, not reduced by 60, so the fraction over 60 is
            // dropped. Minutes borrow from hours: hour 1, minute 0 becomes hour 0, minute 59.
            if (Timer > 60f)
            {
                Timer = 0f;
                minute--;
                if (minute < 0)
                {
                    hour--;
                    minute = 59;
                }
            }
            // The seconds shown come from Timer and count 59 down to 00 within each minute. For
            // example, Timer 12.7 shows 59 - 12 = 47, so "47".
            secondStr = (59 - (int)Timer) <= 9 ? "0" + (59 - (int)Timer) : (59 - (int)Timer).ToString() ;
            // Values below 10 get a leading zero; for example, minute 7 becomes "07".
            minutesstr = minute <= 9 ? "0" + minute : minute.ToString();
            hoursstr = hour <= 9 ? "0" + hour : hour.ToString();
            timeText.text = titleStr+hoursstr + ":" + minutesstr + ":" + secondStr;
            // This runs right after the strings are rebuilt. Once they all read "00" it clears
            // requestTime, so later frames stop updating.
            FinishTimeDown();
        }
    }
    /// <summary>
    /// The arguments are a clock time, and the fields become the time left until 23:59:59. For
    /// example, 14:25:10 gives hour 9, minute 34 and Timer 10, so the first frame shows 09:34:49.
    /// Update only touches timeText when requestTime is true, so this call is what starts the
    /// display.
    /// </summary>
    public static void InitTime(string _titleStr,UnityEngine.UI.Text _timeText, int _hour, int _minute, int _second)
    {
        titleStr = _titleStr;
        timeText = _timeText;
        requestTime = true;
        hour = (23 - _hour);
        minute = (59 - _minute);
        second = (59 - _second);
        Timer = _second;
    }
    /// <summary>
    /// This leaves hour, minute and Timer as they are; only a new InitTime call resets them.
    /// </summary>
    public static void CloseTime()
    {
        requestTime = false;
    }
    /// <summary>
    /// 倒计时时间是否已过
    /// </summary>
    /// <returns></returns>
    public static bool FinishTimeDown()
    {
        // The test compares the formatted strings, not the numbers. Before the first Update has
        // built them they are null, so this returns false. Seconds show "00" while Timer is
        // between 59 and 60.
        if (hoursstr == "00" && minutesstr == "00" && secondStr == "00")
        {
            requestTime = false;
            return true;
        }
        return false;
    }
}
