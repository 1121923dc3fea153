/*
 * Builds one page of level buttons and keeps their lock state and stars in line with
 * mGameData.DBJdata. That table is keyed by level ID string and holds a ScoreStar count per level.
 * Each page instantiates _Itemcount items and appends them to _MainPlan._AllLevelItems, a list
 * shared across pages that Start and UpdateLevelItem walk to lock or unlock every item.
 * LoadUserData creates or loads the table from PlayerPrefs, so it must have filled DBJdata before
 * Start or UpdateLevelItem read it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using LitJson;

public class UILevelHorizontal : MonoBehaviour
{
    
    public UILevelSelect _MainPlan;  //上一个界面
    public RectTransform _Rect;  //当前Rect
    public UILevelItem _ItemPrefab;
    private int _Currentrow;  //当前页 当前行数,默认第一个屏幕为0
    private List<UILevelItem> _ItemArray;  //自身列表
    private int _Itemcount = 5;  //每屏场景数
    public HorizontalLayoutGroup _HLG;

    private int _TotalStars;

    /// <summary>
    /// Set this before Start runs, since InitLevelItem reads the row once. UpdateLevelItem takes
    /// its own row argument and does not change this value.
    /// </summary>
    public int _CurrentRow
    {
        get
        {
            return _Currentrow;
        }
        set
        {
            _Currentrow = value;
        }
    }

    public int _ItemCount
    {
        get
        {
            return _Itemcount;
        }
        set
        {
            _Itemcount = value;
        }
    }


    void Awake()
    {
        if (_Rect == null)
            _Rect = this.GetComponent<RectTransform>();
        // Extra side padding of 35 is applied only on a 1440 by 2880 screen.
        if (Screen.width == 1440 && Screen.height == 2880)
        {
            _HLG.padding.left = 35;
            _HLG.padding.right = 35;
        }
    }

    /// <summary>
    /// Applies the unlock rule to every item in the shared list. Level 1 is always open, a level
    /// with stars is open, and a level whose previous list item has stars is open; anything else is
    /// locked. For index 0 the previous item wraps to the last one in the list. Star counts are
    /// copied from DBJdata afterwards.
    /// </summary>
    void Start()
    {
        InitLevelItem();
        for (int i = 0; i < _MainPlan._AllLevelItems.Count; i++)
        {
             if (_MainPlan._AllLevelItems[i]._LevelID == 1)
            {
                _MainPlan._AllLevelItems[i].OpenLock();
            }
            else if (mGameData.DBJdata.GetJsonObject(_MainPlan._AllLevelItems[i]._LevelID.ToString()).GetInt("ScoreStar") > 0)
            {
                _MainPlan._AllLevelItems[i].OpenLock();
                if (i + 1 >= _MainPlan._AllLevelItems.Count)
                {
                    _MainPlan._AllLevelItems[i].OpenLock();
                }
            }
            else if (mGameData.DBJdata.GetJsonObject(_MainPlan._AllLevelItems[(i - 1 == -1) ? (_MainPlan._AllLevelItems.Count - 1) : i - 1]._LevelID.ToString()).GetInt("ScoreStar") > 0)
            {
                _MainPlan._AllLevelItems[i].OpenLock();
            }
            else
            {
                _MainPlan._AllLevelItems[i].Lock();
            }
            _MainPlan._AllLevelItems[i].starCount = mGameData.DBJdata.GetJsonObject(_MainPlan._AllLevelItems[i]._LevelID.ToString()).GetInt("ScoreStar");
        }


    }


    /// <summary>
    /// Level IDs continue from the page: with 5 items per page, row 2 gives IDs 11 to 15. IDs
    /// beyond levelCount.Length are not assigned, so such items keep the prefab's _LevelID.
    /// </summary>
    private void InitLevelItem()
    {
        _ItemArray = new List<UILevelItem>();
        for (int i = 0; i < _Itemcount; i++)
        {
            var item = Instantiate(_ItemPrefab, transform);
            if (i+1 + _Currentrow * _Itemcount <= GameController._instance.mapRoot.levelBuilder.levelCount.Length)
            {
                item._LevelID = i+1 + _Currentrow * _Itemcount;
            }
            item.UpdateItemInfo();
            _ItemArray.Add(item);
            if (_ItemArray[i]._LevelID == 1)
            {
                _ItemArray[i].OpenLock();
            }
            else if (mGameData.DBJdata.GetJsonObject(_ItemArray[i]._LevelID.ToString()).GetInt("ScoreStar") > 0)
            {
                // At this point the list holds i + 1 items, so the index always resolves to i, and
                // the starred item itself is opened.
                _ItemArray[(i + 1) >= _ItemArray.Count ? _ItemArray.Count-1 : (i + 1)].OpenLock();
            }
            // Every page adds its items to the shared list, so the list's order follows the order
            // in which pages were created.
            _MainPlan._AllLevelItems.Add(_ItemArray[i]);
        }
    }

    /// <summary>
    /// 更新Item数据
    /// </summary>
    /// <param name="currentRow"></param>
    public void UpdateLevelItem(int currentRow)
    {
        // Reuses this page's items for another row: with 5 items, row 3 gives IDs 16 to 20. IDs
        // outside 1 to levelCount.Length are hidden.
        for (int i = 0; i < _ItemArray.Count; i++)
        {
            _ItemArray[i]._LevelID = (i+1) + currentRow * _Itemcount;

            if (_ItemArray[i]._LevelID < 1 || _ItemArray[i]._LevelID > GameController._instance.mapRoot.levelBuilder.levelCount.Length)
            {
                _ItemArray[i].DontShow();
            }
            else
            {
                _ItemArray[i].Show();
            }
            _ItemArray[i].UpdateItemInfo();
        }
        // Reapplies the unlock rule across all pages, and a starred item also opens the item after
        // it. Items out of range keep their lock state and stars, and an item whose previous
        // neighbour has no table entry is left as it was.
        for (int i = 0; i < _MainPlan._AllLevelItems.Count; i++)
        {
            if (_MainPlan._AllLevelItems[i]._LevelID == 1)
            {
                _MainPlan._AllLevelItems[i].OpenLock();
            }
            else if (_MainPlan._AllLevelItems[i]._LevelID >= 1 && _MainPlan._AllLevelItems[i]._LevelID <= GameController._instance.mapRoot.levelBuilder.levelCount.Length)
            {
                if(mGameData.DBJdata.GetJsonObject(_MainPlan._AllLevelItems[(i - 1 == -1) ? (_MainPlan._AllLevelItems.Count - 1) : i - 1]._LevelID.ToString()) != null)
                {
                    if (mGameData.DBJdata.GetJsonObject(_MainPlan._AllLevelItems[i]._LevelID.ToString()).GetInt("ScoreStar") > 0)
                    {
                        _MainPlan._AllLevelItems[i].OpenLock();
                        if(i+1 < _MainPlan._AllLevelItems.Count)
                        {
                            _MainPlan._AllLevelItems[i+1].OpenLock();
                        }
                    }
                    else if (mGameData.DBJdata.GetJsonObject(_MainPlan._AllLevelItems[(i - 1 == -1) ? (_MainPlan._AllLevelItems.Count - 1) : i - 1]._LevelID.ToString()).GetInt("ScoreStar") > 0)
                    {
                        _MainPlan._AllLevelItems[i].OpenLock();
                    }
                    else
                    {
                        _MainPlan._AllLevelItems[i].Lock();
                    }
                }
            }
            if (_MainPlan._AllLevelItems[i]._LevelID >= 1 && _MainPlan._AllLevelItems[i]._LevelID <= GameController._instance.mapRoot.levelBuilder.levelCount.Length)
            {
                _MainPlan._AllLevelItems[i].starCount = mGameData.DBJdata.GetJsonObject(_MainPlan._AllLevelItems[i]._LevelID.ToString()).GetInt("ScoreStar");
            }
        }
    }
    /// <summary>
    /// 读取用户数据
    /// </summary>
    public void LoadUserData()
    {
        // In H_Battle mode nothing is loaded or created.
        if (mGameData.mGameModel == GameModel.H_Battle)
            return;
        
            // With nothing saved under JdataStar, a fresh table is built with IDs 1 to
            // levelCount.Length and zero stars. It is not written back to PlayerPrefs here.
            if (PlayerPrefs.GetString("JdataStar").Equals(string.Empty) || PlayerPrefs.GetString("JdataStar") == null)
            {
                mGameData.DBJdata = new SimpleJson.JsonObject();
                for (int i = 0; i < GameController._instance.mapRoot.levelBuilder.levelCount.Length; i++)
                {
                    SimpleJson.JsonObject jds = new SimpleJson.JsonObject();
                    int score = 0;

                    jds.Add("ID", (i + 1));
                    jds.Add("ScoreStar", score);
                    mGameData.DBJdata.Add((i + 1).ToString(), jds);
                }
            }
            else
            {
                // A table already in memory is kept rather than replaced by the saved copy.
                if (mGameData.DBJdata == null)
                {
                    mGameData.DBJdata = SimpleJson.SimpleJson.DeserializeObject<SimpleJson.JsonObject>(PlayerPrefs.GetString("JdataStar"));
                }
                for (int i = 0; i < _MainPlan._AllLevelItems.Count; i++)
                {
                    // When the table has an entry for maxLevelID, items up to that level are
                    // initialised with their stars, and items above it are left untouched.
                    if (mGameData.DBJdata.ContainsKey(mGameData.maxLevelID.ToString()))
                    {
                        if (_MainPlan._AllLevelItems[i]._LevelID <= mGameData.maxLevelID)
                        {
                        _MainPlan._AllLevelItems[i].OnInit(mGameData.DBJdata.GetJsonObject(_MainPlan._AllLevelItems[i]._LevelID.ToString()).GetInt("ScoreStar"));
                    }
                }
                else if (!mGameData.DBJdata.ContainsKey(""+mGameData.currentLevel))
                {
                    // Otherwise an entry with no stars is added for the current level when it has
                    // none.
                    SimpleJson.JsonObject jd2 = new SimpleJson.JsonObject();
                    jd2.Add("ID",mGameData.currentLevel);
                    jd2.Add("ScoreStar", 0);
                    mGameData.DBJdata.Add(""+mGameData.currentLevel, jd2);
                }
                }
            }
    }
}
