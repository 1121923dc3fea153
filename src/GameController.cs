/*
 * A Unity MonoBehaviour, published through a static instance, that sets up the game at startup and
 * drives a per-frame logic tick. Awake gathers sibling components, sets the frame rate and makes
 * sure an event monitor exists. Start takes the panel manager, opens several panels and closes
 * them again, opens the battle and main panels, then caches a font and material from a "MyGUI"
 * child. Each Update hands the loop index to the scheduler and then increments it. The Open
 * helpers record many of the panels they open in mGameData.panelList.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using CProj;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null before any Awake runs, and the last instance to wake
    /// overwrites it.
    /// </summary>
    public static GameController _instance;

    // 震动
    public ShakeCamera shakeCamera = null;

    // 加载UI的脚本
    [HideInInspector]
    public PanelManager pm;
    public MapRoot mapRoot;

    public BaseView currentView = null;

    // 实际用的
    public CommonFlowEventMonitor eventManager;
    /// <summary>
    /// Counts Update calls; the scheduler sees 0 on the first frame because the increment follows
    /// the call.
    /// </summary>
    private int mLogicLoopIndex = 0;
    [HideInInspector]
    public int logicLoopIndex
    {
        get { return mLogicLoopIndex; }
    }
    public AudioSource audioCtrl;
    public DataManager dataManager = null;

    [HideInInspector]
    public WebRequestMonitor _webRequestMonitor = null;

    public CollisionControllerTest _CollisionController;

    [HideInInspector]
    public Purchaser purchaser;
    public LogicScheduler mLogicScheduler = new LogicScheduler();

    void Awake()
    {
        _instance = this;
        purchaser = GetComponent<Purchaser>();
        _webRequestMonitor = GetComponent<WebRequestMonitor>();
        // Unity ignores targetFrameRate while vSync is on, so vSyncCount is set to 0 alongside it.
        Application.targetFrameRate = TimeHelper.GameIndex;
        QualitySettings.vSyncCount = 0;
        eventManager = gameObject.GetComponent<CommonFlowEventMonitor>();
        // After this check eventManager is never null once Awake has run.
        if (eventManager == null)
        {
            eventManager = gameObject.AddComponent<CommonFlowEventMonitor>();
        }
    }
    void Start()
    {
        // pm is only assigned here, so calling any Open method before Start throws on a null pm.
        pm = PanelManager.instance;
        //... 设置
        OpenUISetting();
        // Each open is followed by CloseCurrentPanel, so these panels are created here and closed
        // again straight away.
        pm.CloseCurrentPanel();
        //... 设置

        //... 商店
        OpenUIShop();
        pm.CloseCurrentPanel();
        //... 商店

        //... 结算总界面
        OpenUISettlement();
        pm.CloseCurrentPanel();
        //... 结算总界面

        //... 战斗结算界面
        OpenUIH_BattleResult();
        pm.CloseCurrentPanel();
        //... 打开战斗
        OpenUIBattle();
        OpenUIH_Battle();
        //... 打开战斗

        // 启动主界面
        StartGame();

        LoadDB();
        // With this off, 2D raycasts and overlaps that start inside a collider do not report that
        // collider.
        Physics2D.queriesStartInColliders = false;
        // transform.Find returns null when the child is missing, which makes this line throw.
        theFont = transform.Find("MyGUI").GetComponent<MyGUIClass>().font;
        FontMater = transform.Find("MyGUI").GetComponent<MyGUIClass>().FontMater;
    }

    void Update()
    {
        OnLocalLoop();
        mLogicLoopIndex = mLogicLoopIndex + 1;
    }
    [HideInInspector]
    public Font theFont;
    [HideInInspector]
    public Material FontMater;

    void OnLocalLoop()
    {
        this.mLogicScheduler.OnLoginLoop(this.mLogicLoopIndex);
    }



    //********************************************
    // UI控制
    public void StartGame()
    {
        // Clearing drops the entries added earlier in Start. For example, Start adds UISetting,
        // UIShopPanel, UIBattle and UIH_Battle, and after this method the list holds only UIMain.
        mGameData.panelList.Clear();

        UIMain pl = pm.OpenPanel<UIMain>("UIMain", "Prefab/UI/UIMain", OpenPanelType.Open_Mul, true, null, false);
        mapRoot.DesPreview();
        mGameData.panelList.Add(pl.gameObject);
    }
    public void OpenUISetting()
    {
        UISetting pl = pm.OpenPanel<UISetting>("UISetting", "Prefab/UI/UISetting", OpenPanelType.Open_NotDisable, true, null, false);

        mGameData.panelList.Add(pl.gameObject);
    }
    public void OpenUISettlement()
    {
        pm.OpenPanel<UISettlement>("UISettlement", "Prefab/UI/UISettlement", OpenPanelType.Open_NotDisable, true, null, false);
    }
    public void OpenUIBattle()
    {
        UIBattle pl = pm.OpenPanel<UIBattle>("UIBattle", "Prefab/UI/UIBattle", OpenPanelType.Open_Mul, true, null, false);

        mGameData.panelList.Add(pl.gameObject);
    }
    public void OpenUIShop()
    {
        UIShopPanel pl = pm.OpenPanel<UIShopPanel>("UIShopPlane", "Prefab/UI/UIShopPlane", OpenPanelType.Open_NotDisable, true, null, false);
        mGameData.panelList.Add(pl.gameObject);
        // OnBattle is reset whenever the shop opens outside the C_Battle mode.
        if (mGameData.mGameModel != GameModel.C_Battle)
            mGameData.OnBattle = false;
    }
    public void OpenUIAwardTip(int itemNum, Sprite[] ItemSprite, int[] ItemNum)
    {
        UIAwardTip panel = pm.OpenPanel<UIAwardTip>("UIAwardTip", "Prefab/UI/UIAwardTip", OpenPanelType.Open_NotDisable, true, null, false);
        panel.initAwardTip(itemNum, ItemSprite, ItemNum);
    }
    public void OpenUIH_BattleResult()
    {
        pm.OpenPanel<UIH_BattleResult>("UIH_BattleResult", "Prefab/UI/UIH_BattleResult", OpenPanelType.Open_NotDisable, true, null, false);
    }
    public void OpenUIH_Battle()
    {
        UIH_Battle pl = pm.OpenPanel<UIH_Battle>("UIH_Battle", "Prefab/UI/UIH_Battle", OpenPanelType.Open_Mul, true, null, false);
        mGameData.panelList.Add(pl.gameObject);
    }
    public void OpenUILoopBattle()
    {
        UILoopBattle pl = pm.OpenPanel<UILoopBattle>("UILoopBattle", "Prefab/UI/UILoopBattle", OpenPanelType.Open_Mul, true, null, false);
        mGameData.panelList.Add(pl.gameObject);
    }
    public void OpenUILoopResult()
    {
        pm.OpenPanel<UILoopResult>("UILoopResult", "Prefab/UI/UILoopResult", OpenPanelType.Open_NotDisable, true, null, false);
    }
    public void OpenUIEvaluatePanel()
    {
        UIEvaluatePanel p = pm.OpenPanel<UIEvaluatePanel>("UIEvaluatePanel", "Prefab/UI/UIEvaluatePanel", OpenPanelType.Open_NotDisable, true, null, false);
        p.UpdateLanguage();
    }
    public void OpenUIMember()
    {
        pm.OpenPanel<UIMemberParaph>("UIMember", "Prefab/UI/UIMember", OpenPanelType.Open_NotDisable, true, null, false);
    }
    public void OpenUIWebLoading()
    {
        pm.OpenPanel<UIWebLoading>("UIWebLoading", "Prefab/UI/UIWebLoading", OpenPanelType.Open_NotDisable, true, null, false);
    }
    // 加载以前数据
    void LoadDB()
    {
    }

    void OnApplicationQuit()
    {
        // Player data is saved only on application quit.
        DataManager.SavePlayerDataNormal();
    }

    public int RangeInt(int a, int b, float c)
    {
        // The int overload of Random.Range excludes b, so rt lies in a..b-1.
        int rt = Random.Range(a, b);
        // Example with a=0, b=10, c=0.5: the threshold is 4.5, so 5..9 return 0 and 0..4 return 1,
        // which gives 1 half of the time.
        if (rt > (a + (b - 1)) * c)
        {
            return 0;
        }
        return 1;
    }
}
