/*
 * Loads, saves and caches the game's persistent data, and loads the gift and language config files
 * at startup. Player progress is kept in PlayerPrefs as two JSON strings: the profile (gems,
 * sign-in and gift timers, unlocked balls and effects, prop counts) under "PlayerData", and
 * per-level stars under "JdataStar". Awake loads the profile, then the Reward config, then the
 * Language config, and puts the results into static members of mGameData that other code reads.
 * The static helpers change mGameData's in-memory dictionaries only. SavePlayerDataNormal copies
 * them back into the JSON and writes it. Level stars are also copied into _levelItems, so that
 * list must be filled before either star method runs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using SimpleJson;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Running sum used only by LoadLevelStarInfo. It is reset to 0 at the start of each saved-data
    /// pass and then copied into mGameData.TotalScore.
    /// </summary>
    private static int TotalStar = 0;
    /// <summary>
    /// Never assigned in this file. SaveSuccessStars indexes it by level number minus one, and
    /// LoadLevelStarInfo indexes it by loop position up to levelCount.Length. It therefore needs at
    /// least one item per level, in level order, before those methods are called.
    /// </summary>
    public static List<UILevelItem> _levelItems;

    /// <summary>
    /// Each Init step fills dictionaries with Add, so the load runs once per DataManager instance.
    /// A second instance waking in the same session would try to add the same keys again.
    /// </summary>
    private void Awake()
    {
        LoadPlayerData();
        InitGiftByJson();
        InitLanguagesData();
    }

    /// <summary>
    /// ContextMenu lets this be run from the component's menu in the Unity editor. Setting the keys
    /// to empty strings is what the load methods treat as "no saved data", so the next
    /// LoadPlayerData and LoadLevelStarInfo take their first-run paths. In-memory mGameData is not
    /// touched.
    /// </summary>
    [ContextMenu("ClearData")]
    public void ClearPlayerData()
    {
        PlayerPrefs.SetString("JdataStar", string.Empty);
        PlayerPrefs.SetString("PlayerData", string.Empty);
        PlayerPrefs.SetString("NoADS", string.Empty);
        PlayerPrefs.SetString("IsNOADS", string.Empty);
    }

    /// <summary>
    /// Records the stars earned on mGameData.currentLevel and only ever raises the stored value. If
    /// 2 stars are stored and 3 are earned, the entry becomes 3. If 1 is earned, it stays 2 and
    /// _levelItems is left alone. DBJdata must already exist, which LoadLevelStarInfo ensures. The
    /// whole star table is written to PlayerPrefs on every call, even when nothing changed.
    /// </summary>
    public static void SaveSuccessStars()
    {
        if (mGameData.DBJdata.ContainsKey(mGameData.currentLevel.ToString()))
        {
            JsonObject jsonObject = mGameData.DBJdata.GetJsonObject(mGameData.currentLevel.ToString());
            int _successStars = mGameData.DBJdata.GetJsonObject(mGameData.currentLevel.ToString()).GetInt("ScoreStar");
            // A strict comparison, so a replay with the same star count changes nothing in the
            // table or the UI item.
            if (_successStars < mGameData.successStars)
            {
                jsonObject["ScoreStar"] = mGameData.successStars;
                // currentLevel is 1-based and _levelItems is 0-based, so level 5 updates
                // _levelItems[4].
                _levelItems[mGameData.currentLevel - 1].starCount = mGameData.successStars;
            }
        }
        else
        {
            // A level with no entry yet gets one with the stars just earned.
            JsonObject importJo = new JsonObject();
            importJo.Add("ID", mGameData.currentLevel);
            importJo.Add("ScoreStar", mGameData.successStars);
            // The key is the level number as text ("" + 5 gives "5"), the same form the lookups by
            // ToString use, so later ContainsKey checks find it.
            mGameData.DBJdata.Add(string.Empty + mGameData.currentLevel, importJo);
            _levelItems[mGameData.currentLevel - 1].starCount = mGameData.successStars;
        }

        // The stars are persisted only here; LoadLevelStarInfo never writes PlayerPrefs.
        PlayerPrefs.SetString("JdataStar", mGameData.DBJdata.ToString());
    }

    /// <summary>
    /// Builds or refreshes the star table and copies each level's stars into _levelItems. With
    /// nothing saved, it creates a table with a 0-star entry for every level and keeps it only in
    /// memory until the next SaveSuccessStars. With saved data, it parses the stored JSON only if
    /// DBJdata is still null, so later calls reuse the in-memory table. It then sets each item's
    /// starCount, mGameData.maxLevelID and mGameData.TotalScore.
    /// </summary>
    public static void LoadLevelStarInfo()
    {
        if (PlayerPrefs.GetString("JdataStar").Equals(string.Empty) || PlayerPrefs.GetString("JdataStar") == null)
        {
            //没找到ScoreJson
            mGameData.DBJdata = new JsonObject();
            // The level count comes from levelBuilder.levelCount.Length, and keys here are
            // position + 1 ("1", "2", …). The saved-data path looks keys up by each item's
            // _LevelID instead.
            for (int _k = 0; _k < GameController._instance.mapRoot.levelBuilder.levelCount.Length; _k++)
            {
                JsonObject importJo = new JsonObject();
                int starCount = 0;
                importJo.Add("ID", _k + 1);
                importJo.Add("ScoreStar", starCount);
                _levelItems[_k].starCount = 0;
                mGameData.DBJdata.Add((_k + 1).ToString(), importJo);
                // Set inside the loop, but the value is the same 0 on every pass.
                mGameData.TotalScore = 0;
            }
        }
        else
        {
            if (mGameData.DBJdata == null)
            {
                // Parsed only once per session. After that, SaveSuccessStars keeps the in-memory
                // table current, and re-reading PlayerPrefs would yield the same data.
                mGameData.DBJdata = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString("JdataStar"));
            }

            TotalStar = 0;
            for (int i = 0; i < GameController._instance.mapRoot.levelBuilder.levelCount.Length; i++)
            {
                if (mGameData.DBJdata.ContainsKey(_levelItems[i]._LevelID.ToString()))
                {
                    _levelItems[i].starCount = mGameData.DBJdata.GetJsonObject(_levelItems[i]._LevelID.ToString())
                        .GetInt("ScoreStar");

                    // Ends as the _LevelID of the last item, in list order, that has at least one
                    // star. With stars on levels 1, 2 and 4, maxLevelID is 4. If no level has
                    // stars, maxLevelID keeps whatever value it held before.
                    if (_levelItems[i].starCount > 0)
                    {
                        mGameData.maxLevelID = _levelItems[i]._LevelID;
                    }

                    // Adds this level's stored stars to the total. Levels holding 3, 2 and 0 stars
                    // give TotalStar = 5, which becomes TotalScore below.
                    TotalStar += mGameData.DBJdata.GetJsonObject(_levelItems[i]._LevelID.ToString()).GetInt("ScoreStar");
                }
                else
                {
                    // A level missing from saved data gets a 0-star entry in memory only. This
                    // item's starCount is left as it was, and nothing is added to TotalStar.
                    JsonObject importJo = new JsonObject();
                    importJo.Add("ID", _levelItems[i]._LevelID);
                    importJo.Add("ScoreStar", 0);
                    mGameData.DBJdata.Add(string.Empty + _levelItems[i]._LevelID, importJo);
                }
            }

            mGameData.TotalScore = TotalStar;
        }
    }

    /// <summary>
    /// Changes the in-memory flag only. SavePlayerDataNormal later stores true as 1 under BallDB,
    /// and only for keys "0" to Count-1.
    /// </summary>
    public static void UnLockBallPerfabs(int ID)
    {
        mGameData.DBBallPerfabs[ID.ToString()] = true;
    }

    /// <summary>
    /// Subtracts usedNum from the stored count for prop ID with no bounds check, so a count of 1
    /// minus 2 stores -1. The change reaches PlayerPrefs only through SavePlayerDataNormal.
    /// </summary>
    public static void CaculatingPropNum(int ID, int usedNum)
    {
        var tempNum = mGameData.DBPropNums[ID.ToString()];
        tempNum = tempNum - usedNum;
        mGameData.DBPropNums[ID.ToString()] = tempNum;
    }

    /// <summary>
    /// Adds AddNum to the count for prop ID. Like the subtraction above, it is in memory only until
    /// SavePlayerDataNormal runs.
    /// </summary>
    public static void AddPropNum(int ID, int AddNum)
    {
        var tempNum = mGameData.DBPropNums[ID.ToString()];
        tempNum = tempNum + AddNum;
        mGameData.DBPropNums[ID.ToString()] = tempNum;
    }

    /// <summary>
    /// Copies every scalar mGameData field into DBPlayerData under the same keys LoadPlayerData
    /// reads, syncs the BallDB, BoomDB and PropDB sub-objects from the in-memory dictionaries, and
    /// writes the JSON to PlayerPrefs. DBPlayerData must already hold all three sub-objects, which
    /// LoadPlayerData creates on first login.
    /// </summary>
    public static void SavePlayerDataNormal()
    {
        #region PlayerData

        mGameData.DBPlayerData["SignInTimer"] = mGameData.SignInTimer;
        mGameData.DBPlayerData["CurrentGems"] = mGameData.CurrentGems;
        mGameData.DBPlayerData["CurrentSignInTimes"] = mGameData.CurrentSignInTimes;
        mGameData.DBPlayerData["CurrentBallPerfabs"] = mGameData.CurrentBallPerfabs;
        mGameData.DBPlayerData["CurrentBoomEffectPerfab"] = mGameData.CurrentBoomEffectPerfab;
        mGameData.DBPlayerData["OpenGiftTimeDay"] = mGameData.OpenGiftTimeDay;
        mGameData.DBPlayerData["OpenGiftTimeHour"] = mGameData.OpenGiftTimeHour;
        mGameData.DBPlayerData["OpenGiftTimerMinute"] = mGameData.OpenGiftTimerMinute;
        mGameData.DBPlayerData["OpenGiftTimerSecond"] = mGameData.OpenGiftTimerSecond;
        mGameData.DBPlayerData["remainHour"] = mGameData.remainHour;
        mGameData.DBPlayerData["remainMinute"] = mGameData.remainMinute;
        mGameData.DBPlayerData["isAward"] = mGameData.isAward;
        mGameData.DBPlayerData["MaxScore"] = mGameData.MaxScore;
        // The key is "CollectStar", but the field is awardStarCount; LoadPlayerData maps it back
        // the same way.
        mGameData.DBPlayerData["CollectStar"] = mGameData.awardStarCount;
        mGameData.DBPlayerData["canShowAccess"] = mGameData.canShowAccess;
        mGameData.DBPlayerData["Paragraph"] = mGameData.Paragraph;
        mGameData.DBPlayerData["ParagraphTimeStr"] = mGameData.ParagraphTimeStr;
        mGameData.DBPlayerData["hasReward"] = mGameData.hasReward;
        mGameData.DBPlayerData["isSign"] = mGameData.isSign;
        mGameData.DBPlayerData["ParagraphDateTime"] = mGameData.ParagraphDateTime;
        mGameData.DBPlayerData["freeTrailDays"] = mGameData.freeTrailDays;

        JsonObject jsonObjectBall = mGameData.DBPlayerData.GetJsonObject("BallDB");
        JsonObject jsonObjectBoom = mGameData.DBPlayerData.GetJsonObject("BoomDB");
        JsonObject jsonObjectProp = mGameData.DBPlayerData.GetJsonObject("PropDB");

        // Keys run from "0" to Count-1, and flags are stored as 1 or 0, which LoadPlayerData reads
        // back as nonzero meaning unlocked. A key missing from the JSON is added as 0 even if the
        // dictionary says true. Because the key then exists, the next save writes the real value.
        for (int i = 0; i < mGameData.DBBallPerfabs.Count; i++)
        {
            if (jsonObjectBall.ContainsKey(i + string.Empty))
            {
                if (mGameData.DBBallPerfabs[i + string.Empty])
                    jsonObjectBall[i + string.Empty] = 1;
                else
                    jsonObjectBall[i + string.Empty] = 0;
            }
            else
            {
                jsonObjectBall.Add(i.ToString(), 0);
            }
        }

        // Same 1/0 encoding as the ball loop, for the effect dictionary.
        for (int i = 0; i < mGameData.DBBoomPerfabs.Count; i++)
        {
            string jsonKey = i.ToString();
            if (jsonObjectBoom.ContainsKey(jsonKey))
            {
                if (mGameData.DBBoomPerfabs[jsonKey])
                    jsonObjectBoom[jsonKey] = 1;
                else
                    jsonObjectBoom[jsonKey] = 0;
            }
            else
            {
                jsonObjectBoom.Add(jsonKey, 0);
            }
        }

        // Stores prop counts as plain numbers. A key missing from the JSON is added as 0 instead
        // of the in-memory count, and the count is picked up on the following save.
        for (int i = 0; i < mGameData.DBPropNums.Count; i++)
        {
            if (jsonObjectProp.ContainsKey(i.ToString()))
            {
                jsonObjectProp[i.ToString()] = mGameData.DBPropNums[i.ToString()];
            }
            else
            {
                jsonObjectProp.Add(i.ToString(), 0);
            }
        }

        // The whole profile, including the three sub-objects, is written as one string.
        PlayerPrefs.SetString("PlayerData", mGameData.DBPlayerData.ToString());
        #endregion
    }

    /// <summary>
    /// Fills DBPlayerData and the mGameData fields, either from defaults on first login or from the
    /// saved JSON. It adds entries to DBBallPerfabs, DBBoomPerfabs and DBPropNums with Add, so
    /// those dictionaries are expected to be empty when it runs. The first-login defaults are built
    /// in memory only and are not written to PlayerPrefs until SavePlayerDataNormal is called.
    /// </summary>
    public void LoadPlayerData()
    {
        if (PlayerPrefs.GetString("PlayerData").Equals(string.Empty) ||
            PlayerPrefs.GetString("PlayerData") == null)
        {
            //第一次登陆
            mGameData.first = true;
            mGameData.isNewplayer = true;
            mGameData.DBPlayerData = new JsonObject();
            mGameData.DBPlayerData.Add("CurrentGems", 100);
            // Only CurrentGems is copied into its mGameData field here. The other mGameData fields
            // keep whatever values they already hold, while the JSON holds the defaults listed
            // below.
            mGameData.CurrentGems = 100;
            mGameData.DBPlayerData.Add("SignInTimer", string.Empty);
            mGameData.DBPlayerData.Add("CurrentSignInTimes", 0);
            mGameData.DBPlayerData.Add("CurrentBallPerfabs", 0);
            mGameData.DBPlayerData.Add("CurrentBoomEffectPerfab", 0);
            mGameData.DBPlayerData.Add("OpenGiftTimeDay", 32);
            mGameData.DBPlayerData.Add("OpenGiftTimeHour", 25);
            mGameData.DBPlayerData.Add("OpenGiftTimerMinute", 62);
            mGameData.DBPlayerData.Add("OpenGiftTimerSecond", 0);
            mGameData.DBPlayerData.Add("MaxScore", 0);
            mGameData.DBPlayerData.Add("CollectStar", 0);
            mGameData.DBPlayerData.Add("isAward", false);
            mGameData.DBPlayerData.Add("canShowAccess", false);
            mGameData.DBPlayerData.Add("Paragraph", string.Empty);
            mGameData.DBPlayerData.Add("ParagraphTimeStr", "NO");
            mGameData.DBPlayerData.Add("hasReward", false);
            mGameData.DBPlayerData.Add("isSign", false);
            mGameData.DBPlayerData.Add("ParagraphDateTime", string.Empty);
            mGameData.DBPlayerData.Add("freeTrailDays", 0);

            JsonObject BallJo = new JsonObject();
            JsonObject PropJo = new JsonObject();
            JsonObject BoomJo = new JsonObject();

            // There are 17 ball slots, and only slot "0" starts unlocked (1 in JSON, true in
            // memory). The saved-data path also reads exactly 17 slots.
            for (int i = 0; i < 17; i++)
            {
                if (i == 0)
                {
                    BallJo.Add(i + string.Empty, 1);
                    mGameData.DBBallPerfabs.Add(i + string.Empty, true);
                }
                else
                {
                    BallJo.Add(i + string.Empty, 0);
                    mGameData.DBBallPerfabs.Add(i + string.Empty, false);
                }
            }
            // The number of effect slots is the count of assets under Resources/Prefab/Effect at
            // first login, with slot "0" unlocked. Later loads use BoomDB's own key count, so the
            // size saved here is the size read back.
            for (int i = 0; i < Resources.LoadAll("Prefab/Effect").Length; i++)
            {
                if (i == 0)
                {
                    BoomJo.Add(i + string.Empty, 1);
                    mGameData.DBBoomPerfabs.Add(i + string.Empty, true);
                }
                else
                {
                    BoomJo.Add(i + string.Empty, 0);
                    mGameData.DBBoomPerfabs.Add(i + string.Empty, false);
                }
            }

            // There are five prop slots, "0" to "4", all starting at 0. The saved-data path also
            // reads exactly five.
            for (int i = 0; i < 5; i++)
            {
                PropJo.Add(i + string.Empty, 0);
                mGameData.DBPropNums.Add(i + string.Empty, 0);
            }

            // These key names are the ones SavePlayerDataNormal and the saved-data path below look
            // up.
            mGameData.DBPlayerData.Add("BallDB", BallJo);
            mGameData.DBPlayerData.Add("PropDB", PropJo);
            mGameData.DBPlayerData.Add("BoomDB", BoomJo);
        }
        else
        {
            //若不是第一次登陆
            mGameData.first = false;
            mGameData.isNewplayer = false;
            mGameData.DBPlayerData = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(PlayerPrefs.GetString("PlayerData"));

            #region psickPlay

            // Each field is overwritten only if its key exists. Saved JSON that lacks a key leaves
            // that mGameData field at its current value instead of failing.
            if (mGameData.DBPlayerData.ContainsKey("SignInTimer"))
            {
                mGameData.SignInTimer = mGameData.DBPlayerData.GetString("SignInTimer");
            }

            if (mGameData.DBPlayerData.ContainsKey("CurrentGems"))
            {
                mGameData.CurrentGems = mGameData.DBPlayerData.GetInt("CurrentGems");
            }

            if (mGameData.DBPlayerData.ContainsKey("CurrentSignInTimes"))
            {
                mGameData.CurrentSignInTimes = mGameData.DBPlayerData.GetInt("CurrentSignInTimes");
            }

            if (mGameData.DBPlayerData.ContainsKey("CurrentBallPerfabs"))
            {
                mGameData.CurrentBallPerfabs = mGameData.DBPlayerData.GetInt("CurrentBallPerfabs");
            }

            if (mGameData.DBPlayerData.ContainsKey("CurrentBoomEffectPerfab"))
            {
                mGameData.CurrentBoomEffectPerfab = mGameData.DBPlayerData.GetInt("CurrentBoomEffectPerfab");
            }

            if (mGameData.DBPlayerData.ContainsKey("OpenGiftTimeDay"))
            {
                mGameData.OpenGiftTimeDay = mGameData.DBPlayerData.GetInt("OpenGiftTimeDay");
            }

            if (mGameData.DBPlayerData.ContainsKey("OpenGiftTimeHour"))
            {
                mGameData.OpenGiftTimeHour = mGameData.DBPlayerData.GetInt("OpenGiftTimeHour");
            }

            if (mGameData.DBPlayerData.ContainsKey("OpenGiftTimerMinute"))
            {
                mGameData.OpenGiftTimerMinute = mGameData.DBPlayerData.GetInt("OpenGiftTimerMinute");
            }

            if (mGameData.DBPlayerData.ContainsKey("OpenGiftTimerSecond"))
            {
                mGameData.OpenGiftTimerSecond = mGameData.DBPlayerData.GetInt("OpenGiftTimerSecond");
            }

            if (mGameData.DBPlayerData.ContainsKey("remainHour"))
            {
                mGameData.remainHour = mGameData.DBPlayerData.GetInt("remainHour");
            }

            if (mGameData.DBPlayerData.ContainsKey("remainMinute"))
            {
                mGameData.remainMinute = mGameData.DBPlayerData.GetInt("remainMinute");
            }

            if (mGameData.DBPlayerData.ContainsKey("isAward"))
            {
                mGameData.isAward = mGameData.DBPlayerData.GetBoolean("isAward");
            }

            if (mGameData.DBPlayerData.ContainsKey("MaxScore"))
            {
                mGameData.MaxScore = mGameData.DBPlayerData.GetInt("MaxScore");
            }

            if (mGameData.DBPlayerData.ContainsKey("CollectStar"))
            {
                mGameData.awardStarCount = mGameData.DBPlayerData.GetInt("CollectStar");
            }

            if (mGameData.DBPlayerData.ContainsKey("canShowAccess"))
            {
                mGameData.canShowAccess = mGameData.DBPlayerData.GetBoolean("canShowAccess");
            }

            if (mGameData.DBPlayerData.ContainsKey("Paragraph"))
            {
                mGameData.Paragraph = mGameData.DBPlayerData.GetString("Paragraph");
            }

            if (mGameData.DBPlayerData.ContainsKey("ParagraphTimeStr"))
            {
                mGameData.ParagraphTimeStr = mGameData.DBPlayerData.GetString("ParagraphTimeStr");
            }

            if (mGameData.DBPlayerData.ContainsKey("hasReward"))
            {
                mGameData.hasReward = mGameData.DBPlayerData.GetBoolean("hasReward");
            }

            if (mGameData.DBPlayerData.ContainsKey("isSign"))
            {
                mGameData.isSign = mGameData.DBPlayerData.GetBoolean("isSign");
            }

            if (mGameData.DBPlayerData.ContainsKey("ParagraphDateTime"))
            {
                mGameData.ParagraphDateTime = mGameData.DBPlayerData.GetString("ParagraphDateTime");
            }

            if (mGameData.DBPlayerData.ContainsKey("freeTrailDays"))
            {
                mGameData.freeTrailDays = mGameData.DBPlayerData.GetInt("freeTrailDays");
            }

            #endregion

            #region Ball

            // If BallDB is missing entirely, DBBallPerfabs stays empty. Otherwise all 17 slots are
            // added, with any missing key filled with 0 and treated as locked.
            if (mGameData.DBPlayerData.ContainsKey("BallDB"))
            {
                JsonObject BallJo = mGameData.DBPlayerData.GetJsonObject("BallDB");

                for (int i = 0; i < 17; i++)
                {
                    bool isPerfab = false;
                    if (BallJo.ContainsKey(i.ToString()))
                    {
                        // Any nonzero value counts as unlocked, so 1 gives true and 0 gives false.
                        isPerfab = BallJo.GetInt(i.ToString()) == 0 ? false : true;
                    }
                    else
                    {
                        BallJo.Add(i + string.Empty, 0);
                        mGameData.DBPlayerData["BallDB"] = BallJo;
                    }

                    mGameData.DBBallPerfabs.Add(i + string.Empty, isPerfab);
                }
            }

            #endregion

            #region Boom

            if (mGameData.DBPlayerData.ContainsKey("BoomDB"))
            {
                JsonObject BoomJo = mGameData.DBPlayerData.GetJsonObject("BoomDB");

                // The bound is re-read each pass, and adding a missing key raises Count. With keys
                // {"0","2"}, Count starts at 2: i=0 is read, i=1 is added as 0 so Count becomes 3,
                // and i=2 is then read as well.
                for (int i = 0; i < BoomJo.Count; i++)
                {
                    bool isPerfab = false;
                    if (BoomJo.ContainsKey(i.ToString()))
                    {
                        isPerfab = BoomJo.GetInt(i.ToString()) == 0 ? false : true;
                    }
                    else
                    {
                        BoomJo.Add(i + string.Empty, 0);
                        mGameData.DBPlayerData["BoomDB"] = BoomJo;
                    }

                    mGameData.DBBoomPerfabs.Add(i + string.Empty, isPerfab);
                }
            }

            #endregion

            #region Prop

            if (mGameData.DBPlayerData.ContainsKey("PropDB"))
            {
                JsonObject PropJo = mGameData.DBPlayerData.GetJsonObject("PropDB");

                // Reads exactly five prop counts. A missing key is added as 0 to both the JSON and
                // the dictionary.
                for (int i = 0; i < 5; i++)
                {
                    int num = 0;

                    if (PropJo.ContainsKey(i + string.Empty))
                    {
                        num = PropJo.GetInt(i + string.Empty);
                    }
                    else
                    {
                        PropJo.Add(i + string.Empty, 0);
                        mGameData.DBPlayerData["PropDB"] = PropJo;
                    }

                    mGameData.DBPropNums.Add(i + string.Empty, num);
                }
            }

            #endregion
        }
    }

    /// <summary>
    /// Reads the Resources asset config/Reward as a JSON array of gift entries and stores each one
    /// in mGameData.rewardDic under its ID. ID, Score and RewardID are stored as strings and parsed
    /// with int.Parse, so non-numeric text throws FormatException. Weight is read as a number. The
    /// asset itself must exist for textData.text to be read.
    /// </summary>
    private void InitGiftByJson()
    {
        mGameData.isFirst = true;
        TextAsset textData = Resources.Load<TextAsset>("config/Reward");
        if (textData.text != null)
        {
            JsonArray Rewardjao = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(textData.text);

            for (int i = 0; i < Rewardjao.Count; i++)
            {
                H_BattleGift hbg = new H_BattleGift();
                JsonObject jsonObject = Rewardjao[i] as JsonObject;
                hbg.id = int.Parse(jsonObject.GetString("ID"));
                hbg.score = int.Parse(jsonObject.GetString("Score"));
                JsonArray jsonArray = jsonObject.GetJsonArray("RewardList");
                // Entries fill rewardID and rewardCount by position, so both arrays on
                // H_BattleGift must be at least as long as RewardList. The "Weight" value is what
                // goes into rewardCount.
                for (int j = 0; j < jsonArray.Count; j++)
                {
                    JsonObject jsonObject1 = jsonArray[j] as JsonObject;
                    hbg.rewardID[j] = int.Parse(jsonObject1.GetString("RewardID"));
                    hbg.rewardCount[j] = jsonObject1.GetInt("Weight");
                }

                // GetGiftInfo finds entries by this parsed ID.
                mGameData.rewardDic.Add(hbg.id, hbg);
            }
        }
    }

    /// <summary>
    /// Reads config/Language, which holds an "EN" object and a "CN" object, and copies the same
    /// fixed list of keys from each into languagesENDic and languagesCNDic. Because both
    /// dictionaries get identical keys, a caller can swap dictionaries to change language with the
    /// same key. A key absent from the JSON is still added, with whatever GetString returns for it.
    /// </summary>
    public void InitLanguagesData()
    {
        TextAsset textAsset = Resources.Load<TextAsset>("config/Language");
        JsonObject JOT = SimpleJson.SimpleJson.DeserializeObject<JsonObject>(textAsset.text);

        JsonObject JO = JOT.GetJsonObject("EN");
        mGameData.languagesENDic.Add("Language", JO.GetString("Language"));
        mGameData.languagesENDic.Add("SignName", JO.GetString("SignName"));
        mGameData.languagesENDic.Add("SignIn", JO.GetString("SignIn"));
        mGameData.languagesENDic.Add("Double", JO.GetString("Double"));
        mGameData.languagesENDic.Add("Shop", JO.GetString("Shop"));
        mGameData.languagesENDic.Add("Ball", JO.GetString("Ball"));
        mGameData.languagesENDic.Add("Infinity", JO.GetString("Infinity"));
        mGameData.languagesENDic.Add("Treasure", JO.GetString("Treasure"));
        mGameData.languagesENDic.Add("Preview", JO.GetString("Preview"));
        mGameData.languagesENDic.Add("PreviewOK", JO.GetString("PreviewOK"));
        mGameData.languagesENDic.Add("Prop", JO.GetString("Prop"));
        mGameData.languagesENDic.Add("Recover", JO.GetString("Recover"));
        mGameData.languagesENDic.Add("YES", JO.GetString("YES"));
        mGameData.languagesENDic.Add("NO", JO.GetString("NO"));
        mGameData.languagesENDic.Add("RebornTitle", JO.GetString("RebornTitle"));
        mGameData.languagesENDic.Add("RebornVedio", JO.GetString("RebornVedio"));
        mGameData.languagesENDic.Add("RebornReject", JO.GetString("RebornReject"));
        mGameData.languagesENDic.Add("FailLevel", JO.GetString("FailLevel"));
        mGameData.languagesENDic.Add("FailLose", JO.GetString("FailLose"));
        mGameData.languagesENDic.Add("H_BallResult", JO.GetString("H_BallResult"));
        mGameData.languagesENDic.Add("LoopRebornTitle", JO.GetString("LoopRebornTitle"));
        mGameData.languagesENDic.Add("LoopRebornContinue", JO.GetString("LoopRebornContinue"));
        mGameData.languagesENDic.Add("LoopRebornReject", JO.GetString("LoopRebornReject"));
        mGameData.languagesENDic.Add("LoopResult", JO.GetString("LoopResult"));
        mGameData.languagesENDic.Add("Restart", JO.GetString("Restart"));
        mGameData.languagesENDic.Add("BackMain", JO.GetString("BackMain"));
        mGameData.languagesENDic.Add("SlideTip", JO.GetString("SlideTip"));
        mGameData.languagesENDic.Add("AimTip", JO.GetString("AimTip"));
        mGameData.languagesENDic.Add("PropTip", JO.GetString("PropTip"));
        mGameData.languagesENDic.Add("H_BallPreview", JO.GetString("H_BallPreview"));
        mGameData.languagesENDic.Add("NOADS", JO.GetString("NOADS"));
        mGameData.languagesENDic.Add("RecoverBuy", JO.GetString("RecoverBuy"));
        mGameData.languagesENDic.Add("ShopName", JO.GetString("ShopName"));
        mGameData.languagesENDic.Add("origin", JO.GetString("origin"));
        mGameData.languagesENDic.Add("orange", JO.GetString("orange"));
        mGameData.languagesENDic.Add("watermelon", JO.GetString("watermelon"));
        mGameData.languagesENDic.Add("kififruit", JO.GetString("kififruit"));
        mGameData.languagesENDic.Add("Dragonfruit", JO.GetString("Dragonfruit"));
        mGameData.languagesENDic.Add("onion", JO.GetString("onion"));
        mGameData.languagesENDic.Add("pomelo", JO.GetString("pomelo"));
        mGameData.languagesENDic.Add("hamimelon", JO.GetString("hamimelon"));
        mGameData.languagesENDic.Add("carambola", JO.GetString("carambola"));
        mGameData.languagesENDic.Add("pineapple", JO.GetString("pineapple"));
        mGameData.languagesENDic.Add("pepper", JO.GetString("pepper"));
        mGameData.languagesENDic.Add("mangosteen", JO.GetString("mangosteen"));
        mGameData.languagesENDic.Add("fairyfruit", JO.GetString("fairyfruit"));
        mGameData.languagesENDic.Add("pomegranate", JO.GetString("pomegranate"));
        mGameData.languagesENDic.Add("tomato", JO.GetString("tomato"));
        mGameData.languagesENDic.Add("coconut", JO.GetString("coconut"));
        mGameData.languagesENDic.Add("cabbage", JO.GetString("cabbage"));
        mGameData.languagesENDic.Add("inuse", JO.GetString("inuse"));
        mGameData.languagesENDic.Add("select", JO.GetString("select"));
        mGameData.languagesENDic.Add("BallText", JO.GetString("BallText"));
        mGameData.languagesENDic.Add("Success", JO.GetString("Success"));
        mGameData.languagesENDic.Add("Losed", JO.GetString("Losed"));
        mGameData.languagesENDic.Add("B_T", JO.GetString("B_T"));
        mGameData.languagesENDic.Add("B_0", JO.GetString("B_0"));
        mGameData.languagesENDic.Add("B_1", JO.GetString("B_1"));
        mGameData.languagesENDic.Add("Exit", JO.GetString("Exit"));
        // This key contains a space, so lookups must use "Quit Game" exactly.
        mGameData.languagesENDic.Add("Quit Game", JO.GetString("Quit Game"));
        mGameData.languagesENDic.Add("Sure", JO.GetString("Sure"));
        mGameData.languagesENDic.Add("Cancel", JO.GetString("Cancel"));
        mGameData.languagesENDic.Add("Evaluate", JO.GetString("Evaluate"));
        mGameData.languagesENDic.Add("Content", JO.GetString("Content"));
        mGameData.languagesENDic.Add("ContentTip", JO.GetString("ContentTip"));
        mGameData.languagesENDic.Add("Next", JO.GetString("Next"));
        mGameData.languagesENDic.Add("GoTo", JO.GetString("GoTo"));
        mGameData.languagesENDic.Add("H_VedioText", JO.GetString("H_VedioText"));
        mGameData.languagesENDic.Add("GainText", JO.GetString("GainText"));
        mGameData.languagesENDic.Add("GainText1", JO.GetString("GainText1"));
        mGameData.languagesENDic.Add("GainText2", JO.GetString("GainText2"));
        mGameData.languagesENDic.Add("DesText1", JO.GetString("DesText1"));
        mGameData.languagesENDic.Add("Button1Text", JO.GetString("Button1Text"));
        mGameData.languagesENDic.Add("Button1Text1", JO.GetString("Button1Text1"));
        mGameData.languagesENDic.Add("Button2Text", JO.GetString("Button2Text"));
        mGameData.languagesENDic.Add("Button3Text", JO.GetString("Button3Text"));
        mGameData.languagesENDic.Add("Member", JO.GetString("Member"));
        mGameData.languagesENDic.Add("MemberGain", JO.GetString("MemberGain"));
        mGameData.languagesENDic.Add("NextLevel", JO.GetString("NextLevel"));

        // The CN block repeats the EN key list in the same order. A key added to one block needs
        // adding to the other, or lookups in that language will miss it.
        JO = JOT.GetJsonObject("CN");
        mGameData.languagesCNDic.Add("Language", JO.GetString("Language"));
        mGameData.languagesCNDic.Add("SignName", JO.GetString("SignName"));
        mGameData.languagesCNDic.Add("SignIn", JO.GetString("SignIn"));
        mGameData.languagesCNDic.Add("Double", JO.GetString("Double"));
        mGameData.languagesCNDic.Add("Shop", JO.GetString("Shop"));
        mGameData.languagesCNDic.Add("Ball", JO.GetString("Ball"));
        mGameData.languagesCNDic.Add("Infinity", JO.GetString("Infinity"));
        mGameData.languagesCNDic.Add("Treasure", JO.GetString("Treasure"));
        mGameData.languagesCNDic.Add("Preview", JO.GetString("Preview"));
        mGameData.languagesCNDic.Add("PreviewOK", JO.GetString("PreviewOK"));
        mGameData.languagesCNDic.Add("Prop", JO.GetString("Prop"));
        mGameData.languagesCNDic.Add("Recover", JO.GetString("Recover"));
        mGameData.languagesCNDic.Add("YES", JO.GetString("YES"));
        mGameData.languagesCNDic.Add("NO", JO.GetString("NO"));
        mGameData.languagesCNDic.Add("RebornTitle", JO.GetString("RebornTitle"));
        mGameData.languagesCNDic.Add("RebornVedio", JO.GetString("RebornVedio"));
        mGameData.languagesCNDic.Add("RebornReject", JO.GetString("RebornReject"));
        mGameData.languagesCNDic.Add("FailLevel", JO.GetString("FailLevel"));
        mGameData.languagesCNDic.Add("FailLose", JO.GetString("FailLose"));
        mGameData.languagesCNDic.Add("H_BallResult", JO.GetString("H_BallResult"));
        mGameData.languagesCNDic.Add("LoopRebornTitle", JO.GetString("LoopRebornTitle"));
        mGameData.languagesCNDic.Add("LoopRebornContinue", JO.GetString("LoopRebornContinue"));
        mGameData.languagesCNDic.Add("LoopRebornReject", JO.GetString("LoopRebornReject"));
        mGameData.languagesCNDic.Add("LoopResult", JO.GetString("LoopResult"));
        mGameData.languagesCNDic.Add("Restart", JO.GetString("Restart"));
        mGameData.languagesCNDic.Add("BackMain", JO.GetString("BackMain"));
        mGameData.languagesCNDic.Add("SlideTip", JO.GetString("SlideTip"));
        mGameData.languagesCNDic.Add("AimTip", JO.GetString("AimTip"));
        mGameData.languagesCNDic.Add("PropTip", JO.GetString("PropTip"));
        mGameData.languagesCNDic.Add("H_BallPreview", JO.GetString("H_BallPreview"));
        mGameData.languagesCNDic.Add("NOADS", JO.GetString("NOADS"));
        mGameData.languagesCNDic.Add("RecoverBuy", JO.GetString("RecoverBuy"));
        mGameData.languagesCNDic.Add("ShopName", JO.GetString("ShopName"));
        mGameData.languagesCNDic.Add("origin", JO.GetString("origin"));
        mGameData.languagesCNDic.Add("orange", JO.GetString("orange"));
        mGameData.languagesCNDic.Add("watermelon", JO.GetString("watermelon"));
        mGameData.languagesCNDic.Add("kififruit", JO.GetString("kififruit"));
        mGameData.languagesCNDic.Add("Dragonfruit", JO.GetString("Dragonfruit"));
        mGameData.languagesCNDic.Add("onion", JO.GetString("onion"));
        mGameData.languagesCNDic.Add("pomelo", JO.GetString("pomelo"));
        mGameData.languagesCNDic.Add("hamimelon", JO.GetString("hamimelon"));
        mGameData.languagesCNDic.Add("carambola", JO.GetString("carambola"));
        mGameData.languagesCNDic.Add("pineapple", JO.GetString("pineapple"));
        mGameData.languagesCNDic.Add("pepper", JO.GetString("pepper"));
        mGameData.languagesCNDic.Add("mangosteen", JO.GetString("mangosteen"));
        mGameData.languagesCNDic.Add("fairyfruit", JO.GetString("fairyfruit"));
        mGameData.languagesCNDic.Add("pomegranate", JO.GetString("pomegranate"));
        mGameData.languagesCNDic.Add("tomato", JO.GetString("tomato"));
        mGameData.languagesCNDic.Add("coconut", JO.GetString("coconut"));
        mGameData.languagesCNDic.Add("cabbage", JO.GetString("cabbage"));
        mGameData.languagesCNDic.Add("inuse", JO.GetString("inuse"));
        mGameData.languagesCNDic.Add("select", JO.GetString("select"));
        mGameData.languagesCNDic.Add("BallText", JO.GetString("BallText"));
        mGameData.languagesCNDic.Add("Success", JO.GetString("Success"));
        mGameData.languagesCNDic.Add("Losed", JO.GetString("Losed"));
        mGameData.languagesCNDic.Add("B_T", JO.GetString("B_T"));
        mGameData.languagesCNDic.Add("B_0", JO.GetString("B_0"));
        mGameData.languagesCNDic.Add("B_1", JO.GetString("B_1"));
        mGameData.languagesCNDic.Add("Exit", JO.GetString("Exit"));
        mGameData.languagesCNDic.Add("Quit Game", JO.GetString("Quit Game"));
        mGameData.languagesCNDic.Add("Sure", JO.GetString("Sure"));
        mGameData.languagesCNDic.Add("Cancel", JO.GetString("Cancel"));
        mGameData.languagesCNDic.Add("Evaluate", JO.GetString("Evaluate"));
        mGameData.languagesCNDic.Add("Content", JO.GetString("Content"));
        mGameData.languagesCNDic.Add("ContentTip", JO.GetString("ContentTip"));
        mGameData.languagesCNDic.Add("Next", JO.GetString("Next"));
        mGameData.languagesCNDic.Add("GoTo", JO.GetString("GoTo"));
        mGameData.languagesCNDic.Add("H_VedioText", JO.GetString("H_VedioText"));
        mGameData.languagesCNDic.Add("GainText", JO.GetString("GainText"));
        mGameData.languagesCNDic.Add("GainText1", JO.GetString("GainText1"));
        mGameData.languagesCNDic.Add("GainText2", JO.GetString("GainText2"));
        mGameData.languagesCNDic.Add("DesText1", JO.GetString("DesText1"));
        mGameData.languagesCNDic.Add("Button1Text", JO.GetString("Button1Text"));
        mGameData.languagesCNDic.Add("Button1Text1", JO.GetString("Button1Text1"));
        mGameData.languagesCNDic.Add("Button2Text", JO.GetString("Button2Text"));
        mGameData.languagesCNDic.Add("Button3Text", JO.GetString("Button3Text"));
        mGameData.languagesCNDic.Add("Member", JO.GetString("Member"));
        mGameData.languagesCNDic.Add("MemberGain", JO.GetString("MemberGain"));
        mGameData.languagesCNDic.Add("NextLevel", JO.GetString("NextLevel"));
    }

    /// <summary>
    /// Returns the gift stored under index by InitGiftByJson. If the index is unknown, it logs an
    /// error and returns null, so callers must check the result before using it.
    /// </summary>
    public static H_BattleGift GetGiftInfo(int index)
    {
        if (mGameData.rewardDic.ContainsKey(index))
        {
            return mGameData.rewardDic[index];
        }
        Debug.LogError("不存在");
        return null;
    }
}
