/*
 * Boots the menu scene through the scripted player and checks the main screen, level select,
 * settings, quit flow, back key, saved progress, panel stack and logic scheduler. Each test builds
 * a Play on a fresh prefs file, drives clicks, keys and waits by full hierarchy path, then reads
 * either the printed screen text or the game's static singletons such as PanelManager and
 * mGameData. Calling Boot again restarts the scene on the same prefs file, which is how every
 * persistence check here works.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Path prefix of the level buttons; each level's button is a child named LevelN, with its Lock
    /// mark, Stars and Text below it.
    /// </summary>
    const string Items = "Canvas/UIMain/CenterContent/Scroll View/Viewport/Content/UILevelHorizontal(Clone)/";
    const string Quit = "Canvas/UIMain/QuitPanel";

    /// <summary>
    /// Resolves an object by its full hierarchy path through the player, so paths must match the
    /// scene tree exactly.
    /// </summary>
    static GameObject Find(Play p, string path) => p.Player.Find(path);

    [Fact]
    public void StartShowsGemsStarsAndLevelPagesWithOnlyLevelOneOpen()
    {
        Play p = new Play();
        UILevelSelect select = PanelManager.instance.uiMain._LevelSelectPanel;
        // Ten levels, IDs 1 to 10 in order, are split across two pages, and a new player has only
        // level 1 unlocked while level 2 shows its Lock mark.
        Assert.Equal(2, select._ItemLinkedLists.Count);
        Assert.Equal(Enumerable.Range(1, 10), select._AllLevelItems.Select(i => i._LevelID));
        Assert.True(Find(p, Items + "Level1").GetComponent<Button>().interactable);
        Assert.False(Find(p, Items + "Level2").GetComponent<Button>().interactable);
        Assert.True(Find(p, Items + "Level2/Lock").activeSelf);
        string screen = p.Run("show Canvas/UIMain");
        Assert.Contains(Items + "Level1/Text: 1", screen);
        // A new player starts with 100 gems and 0 total stars; other tests compare against this
        // 100 as the fresh-start value.
        Assert.Contains("Canvas/UIMain/TopPlane/BG/Used/Text: 100", screen);
        Assert.Contains("Canvas/UIMain/TopPlane/BG/TotalStar/Text: 0", screen);
        Assert.Contains("BottonPlane/BG1/Shop/Text: Shop", screen);
    }

    [Fact]
    public void EmptyPrefsFileStartsAsANewPlayer()
    {
        Play p = new Play();
        // An empty prefs file must boot without failing and read as no saved data, so the top bar
        // shows the new player's 100 gems.
        File.WriteAllText(p.Prefs, "");
        p.Boot();
        Assert.Contains("Canvas/UIMain/TopPlane/BG/Used/Text: 100", p.Run("show Canvas/UIMain/TopPlane"));
    }

    [Fact]
    public void LevelItemStartsItsLevelAndLockedItemDoesNothing()
    {
        Play p = new Play();
        // The player refuses clicks on a non-interactable button, so the locked level 2 leaves the
        // main menu open.
        Assert.Contains("not an active, interactable button", p.Run("click " + Items + "Level2"));
        Assert.True(PanelManager.instance.uiMain.gameObject.activeSelf);
        // After one second level 1 is loaded: the map reads Lv.1, currentLevel is 1, the menu
        // hides and the battle preview appears.
        p.Run("click " + Items + "Level1", "wait 1");
        Assert.Contains("MapRoot/Quad/Level: Lv.1", p.Run("show MapRoot/Quad"));
        Assert.Equal(1, mGameData.currentLevel);
        Assert.False(PanelManager.instance.uiMain.gameObject.activeSelf);
        Assert.True(Find(p, "Canvas/UIBattle/PerviewPlane").activeInHierarchy);
    }

    [Fact]
    public void ChineseIsAppliedEverywhereAndKeptOnRestart()
    {
        Play p = new Play();
        // Opens Setting, then Language, then picks CN; picking a language also closes the setting
        // plane.
        p.Run("click Canvas/UIMain/TopPlane/BG/Setting", "click Canvas/UIMain/SettingPlane/Language", "click Canvas/UIMain/LanguageSelect/CNButton");
        Dictionary<string, string> cn = mGameData.languagesCNDic;
        Assert.Equal("CN", PlayerPrefs.GetString("language"));
        Assert.False(Find(p, "Canvas/UIMain/SettingPlane").activeSelf);
        // Panels not on screen, such as the quit panel and the battle preview, must be translated
        // as well, using the same languagesCNDic entries.
        Assert.Equal(cn["Quit Game"], Find(p, Quit + "/BG/Title").GetComponent<Text>().text);
        Assert.Equal(cn["Preview"], Find(p, "Canvas/UIBattle/PerviewPlane/Perview/BG/Title").GetComponent<Text>().text);
        // Booting again on the same prefs keeps CN, so the bottom bar labels come up in Chinese
        // after a restart.
        p.Boot();
        string screen = p.Run("show Canvas/UIMain");
        Assert.Contains("BottonPlane/BG1/Shop/Text: " + mGameData.languagesCNDic["Shop"], screen);
        Assert.Contains("BottonPlane/BG1/Exit/Text: " + mGameData.languagesCNDic["Exit"], screen);
    }

    [Fact]
    public void MusicButtonTogglesSoundAndMarks()
    {
        Play p = new Play();
        GameObject on = Find(p, "Canvas/UIMain/SettingPlane/Music/MusicOn"), off = Find(p, "Canvas/UIMain/SettingPlane/Music/MusicOFF");
        p.Run("click Canvas/UIMain/TopPlane/BG/Setting", "click Canvas/UIMain/SettingPlane/Music");
        // The first click stops sound and shows only the off mark; the second click restores sound
        // and shows only the on mark.
        Assert.True(SoundManager.Instance.isStop);
        Assert.True(off.activeSelf && !on.activeSelf);
        p.Run("click Canvas/UIMain/SettingPlane/Music");
        Assert.False(SoundManager.Instance.isStop);
        Assert.True(on.activeSelf && !off.activeSelf);
    }

    [Fact]
    public void ExitCancelThenSureQuitsAndSaves()
    {
        Play p = new Play();
        p.Run("click Canvas/UIMain/BottonPlane/BG1/Exit");
        Assert.True(Find(p, Quit).activeSelf);
        p.Run("click " + Quit + "/BG/CancelButton");
        Assert.False(Find(p, Quit).activeSelf);
        // Gems changed after the cancel must still be saved by Sure: after setting 321, the
        // restart shows 321.
        mGameData.CurrentGems = 321;
        p.Run("click Canvas/UIMain/BottonPlane/BG1/Exit", "click " + Quit + "/BG/SureButton");
        Assert.True(Host.QuitRequested);
        p.Boot();
        Assert.Contains("TopPlane/BG/Used/Text: 321", p.Run("show Canvas/UIMain"));
    }

    [Fact]
    public void BackKeyOpensQuitOnMenuAndClosesPropPanelInBattle()
    {
        Play p = new Play();
        p.Run("key escape");
        Assert.True(Find(p, Quit).activeSelf);
        p.Run("click " + Quit + "/BG/CancelButton", "click " + Items + "Level1", "wait 1",
            "click Canvas/UIBattle/PerviewPlane/Perview/BG/Button", "wait 1", "click Canvas/UIBattle/TopPlane/BG/prop");
        // Opening prop info in battle sets timeScale to 0 and OnBattle false; escape then closes
        // that panel instead of opening the quit panel, restores both, and leaves UIBattle last in
        // panelList.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(mGameData.OnBattle);
        p.Run("key escape");
        Assert.False(Find(p, "Canvas/UIBattle/PropInfor").activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(mGameData.OnBattle);
        Assert.Equal("UIBattle", mGameData.panelList.Last().name);
    }

    [Fact]
    public void GemsStarsAndPropsSurviveRestart()
    {
        Play p = new Play();
        mGameData.CurrentGems = 250;
        DataManager.AddPropNum(2, 3);
        mGameData.currentLevel = 1;
        mGameData.successStars = 3;
        DataManager.SaveSuccessStars();
        DataManager.SavePlayerDataNormal();
        p.Boot();
        string screen = p.Run("show Canvas/UIMain");
        Assert.Contains("TopPlane/BG/Used/Text: 250", screen);
        Assert.Contains("TopPlane/BG/TotalStar/Text: 3", screen);
        Assert.Equal(3, mGameData.DBPropNums["2"]);
        Assert.True(Find(p, Items + "Level1/Stars/Star3").activeSelf);
        Assert.True(Find(p, Items + "Level2").GetComponent<Button>().interactable);
    }

    // Screens (Open_Mul) hide what is beneath; popups do not; a reopen adds no second entry;
    // CloseSomePanel closes popups down to the top screen; closing deactivates, never destroys.
    [Fact]
    public void PanelStackRules()
    {
        Play p = new Play();
        GameController gc = GameController._instance;
        PanelManager pm = PanelManager.instance;
        // Opening the shop twice then closing twice leaves the shop object hidden but not null,
        // and the main menu showing.
        gc.OpenUIShop();
        gc.OpenUIShop();
        pm.CloseCurrentPanel();
        pm.CloseCurrentPanel();
        p.Run("wait 0.1");
        Assert.True(pm.uIShopPanel != null && !pm.uIShopPanel.gameObject.activeSelf);
        Assert.False(Find(p, "Canvas/UIMember").activeSelf);
        Assert.True(pm.uiMain.gameObject.activeSelf);
        gc.OpenUIShop();
        // Battle is a screen, so both main and shop hide beneath it; setting and settlement are
        // popups, so battle stays active under them.
        gc.OpenUIBattle();
        Assert.False(pm.uiMain.gameObject.activeSelf || pm.uIShopPanel.gameObject.activeSelf);
        gc.OpenUISetting();
        gc.OpenUISettlement();
        Assert.True(pm.uiBattle.gameObject.activeSelf && pm._UISetting.gameObject.activeSelf);
        // Closes settlement and setting together and stops at battle, which remains active.
        pm.CloseSomePanel();
        Assert.False(pm.uiSettlement.gameObject.activeSelf || pm._UISetting.gameObject.activeSelf);
        Assert.True(pm.uiBattle.gameObject.activeSelf);
    }

    // Never inline (even at delay 0), frame-based delay, a key replaces its entry, empty keys never do.
    [Fact]
    public void SchedulerRules()
    {
        Play p = new Play();
        CommonWorkFlow.LogicScheduler s = GameController._instance.mLogicScheduler;
        List<string> log = new List<string>();
        // Even at delay 0 nothing runs inside Schedule, so the log is still empty until time
        // passes.
        s.Schedule(() => log.Add("now"), 0f);
        s.Schedule(() => log.Add("k1"), 0.5f, "k");
        // Same key k as the previous call: k2 replaces k1, so k1 never runs.
        s.Schedule(() => log.Add("k2"), 0.5f, "k");
        s.Schedule(() => log.Add("e1"), 0.5f);
        s.Schedule(() => log.Add("e2"), 0.5f);
        Assert.Empty(log);
        // By 0.4 s only the zero-delay entry has run; by 0.6 s the 0.5 s entries have run, with e1
        // and e2 both kept because their keys are empty, in scheduling order.
        p.Run("wait 0.4");
        Assert.Equal(new[] { "now" }, log);
        p.Run("wait 0.2");
        Assert.Equal(new[] { "now", "k2", "e1", "e2" }, log);
    }
}
