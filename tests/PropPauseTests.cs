/*
 * Plays level 1 through the battle screen and checks each prop, the fine-aim slider, the pause
 * menu, the day/night theme and the star and gem rewards of a win. Start boots a fresh game and
 * enters the level past its preview; Rows lists the heights of live blocks, so a prop's effect on
 * the board reads as a sorted array. Tests set prop counts, gems and star targets in mGameData
 * directly before clicking, then assert on state and on printed screen text. Several tests rely on
 * the earthquake prop clearing level 1 for a score of 10.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PropPauseTests
{
    const string Level1 = "click Canvas/UIMain/CenterContent/Scroll View/Viewport/Content/UILevelHorizontal(Clone)/Level1";
    const string Ok = "click Canvas/UIBattle/PerviewPlane/Perview/BG/Button";
    const string Props = "Canvas/UIBattle/BottomPlane/BG/BottomProp/Prop/";

    static Play Start()
    {
        Play p = new Play();
        p.Run(Level1, "wait 1", Ok, "wait 1");
        return p;
    }

    static MapRoot Map => GameController._instance.mapRoot;

    /// <summary>
    /// Sorted heights of undestroyed colliders; an empty array means the board is cleared.
    /// </summary>
    static int[] Rows => Map._baseColliders.Where(c => !c.isDestory).Select(c => c.Pos_y).OrderBy(y => y).ToArray();

    /// <summary>
    /// The shop counts as open only once it has been created and is active.
    /// </summary>
    static bool ShopOpen => PanelManager.instance.uIShopPanel != null && PanelManager.instance.uIShopPanel.gameObject.activeSelf;

    [Fact]
    public void EarthquakeHitsEveryBlockAndWins()
    {
        Play p = Start();
        mGameData.DBPropNums["0"] = 1;
        string screen = null;
        // Captures the game's console output while the prop runs and fails on any logged System
        // exception; screen is filled inside the lambda.
        Assert.DoesNotContain("Error: System.", Play.Log(() => screen = p.Run("click " + Props + "Earthquake", "wait 1", "show " + Props + "Earthquake")));
        Animator[] bursts = GameObject.Find("BoomEffect").GetComponentsInChildren<Animator>(true);
        Assert.NotEmpty(bursts);
        // Every animator under BoomEffect, including inactive ones, must have received a request
        // containing 0.
        Assert.All(bursts, a => Assert.Contains("0", a.asked));
        Assert.Empty(Rows);
        // Clearing every block wins level 1 with score 10 and shows the success plane; with no
        // prop left the button label reads 200.
        Assert.Equal(10, mGameData.CurrentScore);
        Assert.Contains("Earthquake/Count: 200", screen);
        Assert.True(PanelManager.instance.uiSettlement.transform.Find("SuccessPlane").gameObject.activeSelf);
    }

    [Fact]
    public void AddBallGivesTenBallsNow()
    {
        Play p = Start();
        int before = Map.shootGun.ballNum;
        mGameData.DBPropNums["1"] = 2;
        string screen = p.Run("click " + Props + "AddBall", "show Canvas/UIBattle");
        // The prop adds 10 to ballNum at once, the ball count label follows, and one of the two
        // props remains.
        Assert.Equal(before + 10, Map.shootGun.ballNum);
        Assert.Contains("BallCountText: " + (before + 10), screen);
        Assert.Contains("AddBall/Count: 1", screen);
    }

    [Fact]
    public void DestroyAndDropDownClearTheLowestLayer()
    {
        Play p = Start();
        mGameData.DBPropNums["2"] = 1;
        p.Run("click " + Props + "Destroy", "wait 1");
        // Destroy removes the lowest layer, leaving the three blocks at height 7.
        Assert.Equal(new[] { 7, 7, 7 }, Rows);
        mGameData.CurrentGems = 300;
        // Pressing and releasing briefly opens the drop-down; its Destroy costs 200 gems, 300 down
        // to 100, and clears the last layer.
        p.Run("press 2 2", "release", "wait 0.2", "click Canvas/UIBattle/BottomPlane/BG/DropDown/Destroy");
        Assert.Equal(100, mGameData.CurrentGems);
        Assert.Empty(Rows);
    }

    [Fact]
    public void PushUpLiftsTheBoardOneRow()
    {
        Play p = Start();
        mGameData.DBPropNums["3"] = 1;
        p.Run("click " + Props + "Flash", "wait 1");
        // Every block moves up one row, giving heights 7,7,7,7,8,8,8, and the single prop is
        // spent.
        Assert.Equal(new[] { 7, 7, 7, 7, 8, 8, 8 }, Rows);
        Assert.Equal(8f, Map._baseColliders[0].transform.localPosition.y);
        Assert.Equal(0, mGameData.DBPropNums["3"]);
    }

    [Fact]
    public void FixationLaysFiveFloorBlocks()
    {
        Play p = Start();
        mGameData.DBPropNums["4"] = 1;
        p.Run("click " + Props + "Fixation", "wait 1");
        // Fixation sets isJudge and adds five FixationSquare objects under oooo.
        Assert.True(Map.isJudge);
        Assert.Equal(5, Map.levelBuilder.oooo.GetComponentsInChildren<Transform>().Count(t => t.name.StartsWith("FixationSquare")));
    }

    // Each prop: an owned one is used first (gems kept), then the 200-gem price, then the shop.
    [Theory]
    [InlineData("Earthquake", "0")]
    [InlineData("AddBall", "1")]
    [InlineData("Destroy", "2")]
    [InlineData("Flash", "3")]
    [InlineData("Fixation", "4")]
    public void PropPaysWithPropThenGemsThenShop(string button, string key)
    {
        Play p = Start();
        mGameData.DBPropNums[key] = 1;
        mGameData.CurrentGems = 250;
        // Durability 100 keeps the board alive, so no use ends the level between the three clicks.
        foreach (ChunkCollider c in Map._baseColliders.OfType<ChunkCollider>()) c.initChunk(100);
        p.Run("click " + Props + button, "wait 1");
        // First click spends the owned prop and keeps the 250 gems; the second pays 200, leaving
        // 50; the third, 50 being short of 200, charges nothing and opens the shop, whose close
        // resumes the battle.
        Assert.Equal(0, mGameData.DBPropNums[key]);
        Assert.Equal(250, mGameData.CurrentGems);
        p.Run("click " + Props + button, "wait 1");
        Assert.Equal(50, mGameData.CurrentGems);
        Assert.False(ShopOpen);
        p.Run("click " + Props + button);
        Assert.Equal(50, mGameData.CurrentGems);
        Assert.True(ShopOpen);
        p.Run("click Canvas/UIShopPlane/CloseButton");
        Assert.True(mGameData.OnBattle);
    }

    // The fine-aim slider spans 3 either side of the gun, wherever the last round left it.
    [Fact]
    public void FineAimSliderFollowsTheGun()
    {
        Play p = Start();
        UnityEngine.UI.Slider slider = PanelManager.instance.uiBattle.scrollButton;
        p.Run("click Canvas/UIBattle/BottomPlane/BG/BottomProp/MoveCtrlButton");
        // The slider minimum is the gun's x minus 3.
        Assert.Equal(Map.shootGun.sOrigin.x - 3f, slider.minValue);
        p.Run("click Canvas/UIBattle/BottomPlane/BG/MovngCtrl/MoveCtrlExitButton", "press 2 5", "release", "wait 1.5");
        // Moving every ball to x 0.5 before they land decides where the gun ends up, since the gun
        // follows the returned balls.
        foreach (RigdiBall ball in p.Player.BallsInFlight()) ball.transform.position = new Vector3(0.5f, 3f, 0);
        p.Run("collide MapRoot/WallCollider/WallButtom", "wait 1.5", "click Canvas/UIBattle/BottomPlane/BG/BottomProp/MoveCtrlButton");
        Assert.Equal(0.5f, Map.shootGun.sOrigin.x);
        // Gun at 0.5 gives -2.5, 0.5 and 3.5 for min, value and max.
        Assert.Equal(new[] { -2.5f, 0.5f, 3.5f }, new[] { slider.minValue, slider.value, slider.maxValue });
    }

    [Fact]
    public void PropInfoPanelPausesAndResumes()
    {
        Play p = Start();
        p.Run("click Canvas/UIBattle/TopPlane/BG/prop");
        // Opening prop info freezes time and leaves battle state; closing restores both.
        Assert.Equal(0f, Time.timeScale);
        Assert.False(mGameData.OnBattle);
        p.Run("click Canvas/UIBattle/PropInfor/Close");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(mGameData.OnBattle);
    }

    [Fact]
    public void PauseContinueAndVideoAddsFiveBallsNow()
    {
        Play p = Start();
        int before = Map.shootGun.ballNum;
        p.Run("click Canvas/UIBattle/TopPlane/BG/Stop");
        Assert.True(PanelManager.instance._UISetting.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        // The video gives 5 balls at once and then disables its button, while Continue closes the
        // pause and resumes time and battle.
        p.Run("click Canvas/UISetting/ViedioPBall", "wait 1");
        Assert.Equal(before + 5, Map.shootGun.ballNum);
        Assert.False(PanelManager.instance._UISetting.vedioButton.interactable);
        p.Run("click Canvas/UISetting/BtnContinue");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(mGameData.OnBattle);
        Assert.False(PanelManager.instance._UISetting.gameObject.activeSelf);
    }

    [Fact]
    public void PauseRestartAndHomeGoThroughTheDialog()
    {
        Play p = Start();
        // Destroy is used first so the board differs from its start; a confirmed restart brings
        // back all 7 blocks and the preview.
        p.Run("click " + Props + "Destroy", "wait 1", "click Canvas/UIBattle/TopPlane/BG/Stop", "click Canvas/UISetting/BtnReStart");
        // Restart and Home open the same settlement dialog with different titles; Cancel returns
        // to the still-open pause panel.
        Assert.Contains("dialog/BG/Title: Restart", p.Run("show Canvas/UISettlement"));
        p.Run("click Canvas/UISettlement/dialog/BG/Cancel");
        Assert.True(PanelManager.instance._UISetting.gameObject.activeSelf);
        p.Run("click Canvas/UISetting/BtnReStart", "click Canvas/UISettlement/dialog/BG/Sure", "wait 1");
        Assert.Equal(7, Rows.Length);
        Assert.Contains("Level Preview", p.Run("show Canvas/UIBattle"));
        p.Run(Ok, "wait 1", "click Canvas/UIBattle/TopPlane/BG/Stop", "click Canvas/UISetting/BtnGoHome");
        Assert.Contains("dialog/BG/Title: Home", p.Run("show Canvas/UISettlement"));
        p.Run("click Canvas/UISettlement/dialog/BG/Sure", "wait 1");
        Assert.Equal(GameModel.UILevel, mGameData.mGameModel);
        Assert.True(PanelManager.instance.uiMain.gameObject.activeInHierarchy);
        Assert.False(PanelManager.instance.uiBattle.gameObject.activeSelf);
    }

    [Fact]
    public void DayNightSwitchesThemeAndIsStored()
    {
        Play p = Start();
        Transform button = PanelManager.instance.uiBattle.transform.Find("TopPlane/BG/DayOrNight");
        p.Run("click Canvas/UIBattle/TopPlane/BG/DayOrNight");
        // The theme is stored as DarkOrLight, 1 for night and 0 for day, and the night mark
        // survives Boot.
        Assert.Equal(1, PlayerPrefs.GetInt("DarkOrLight"));
        Assert.True(button.Find("Night").gameObject.activeSelf);
        Assert.False(button.Find("Sun").gameObject.activeSelf);
        p.Boot();
        p.Run(Level1, "wait 1", Ok);
        button = PanelManager.instance.uiBattle.transform.Find("TopPlane/BG/DayOrNight");
        Assert.True(button.Find("Night").gameObject.activeSelf);
        p.Run("click Canvas/UIBattle/TopPlane/BG/DayOrNight");
        Assert.Equal(0, PlayerPrefs.GetInt("DarkOrLight"));
        Assert.True(button.Find("Sun").gameObject.activeSelf);
    }

    // Level 1 scores 10 when the earthquake clears it: the bands give 3, 2, 1 or no stars.
    [Theory]
    [InlineData(3, 6, 10, 3)]
    [InlineData(3, 6, 11, 2)]
    [InlineData(3, 11, 12, 1)]
    [InlineData(11, 12, 13, 0)]
    public void StarBandsOfAWin(int one, int two, int three, int stars)
    {
        // With score 10, targets 3,6,10 give 3 stars, 3,6,11 give 2, 3,11,12 give 1 and 11,12,13
        // none; lit stars and awardStarCount must match.
        Play p = Start();
        mGameData.oneStar = one;
        mGameData.twoStar = two;
        mGameData.threeStar = three;
        mGameData.DBPropNums["0"] = 1;
        p.Run("click " + Props + "Earthquake", "wait 3");
        Assert.Equal(stars, mGameData.successStars);
        Assert.Equal(stars, PanelManager.instance.uiSettlement.star.Count(s => s.activeSelf));
        Assert.Equal(stars, mGameData.awardStarCount);
        if (stars == 0)
        {
            // A starless win still reaches the main menu through the confirmation dialog.
            p.Run("click Canvas/UISettlement/SuccessPlane/Home", "click Canvas/UISettlement/dialog/BG/Sure", "wait 1");
            Assert.True(PanelManager.instance.uiMain.gameObject.activeInHierarchy);
        }
    }

    // The milestone counter pays 50 gems on reaching 30 and 100 on reaching 60, then starts again at 1;
    // a replay that does not beat the stored stars moves it not and pays nothing.
    [Theory]
    [InlineData(29, 50, 32, false)]
    [InlineData(58, 100, 1, false)]
    [InlineData(30, 0, 30, true)]
    public void StarMilestonesPayGems(int count, int pay, int after, bool replay)
    {
        Play p = new Play();
        if (replay)
        {
            // Storing 3 stars for level 1 makes this win a replay that does not beat them.
            PlayerPrefs.SetString("JdataStar", "{\"1\":{\"ID\":1,\"ScoreStar\":3}}");
            p.Boot();
        }
        p.Run(Level1, "wait 1", Ok, "wait 1");
        // The win adds its 3 stars: 29 becomes 32, crossing 30 and paying 50; 58 becomes 61,
        // crossing 60, paying 100 and restarting at 1.
        mGameData.awardStarCount = count;
        mGameData.DBPropNums["0"] = 1;
        int gems = mGameData.CurrentGems;
        p.Run("click " + Props + "Earthquake", "wait 3");
        // Expected gems add the milestone pay and, except on a replay, the diamonds collected
        // during the level.
        Assert.Equal(gems + pay + (replay ? 0 : Map.diamondCount), mGameData.CurrentGems);
        Assert.Equal(after, mGameData.awardStarCount);
    }
}
