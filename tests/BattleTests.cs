/*
 * Plays the level battle end to end through Play. Each test starts from the menu and drives the
 * game with text commands passed to Run: clicks, waits, presses, releases, collisions and shows.
 * It then checks both the screen text Run returns and the live objects under GameController's map.
 * Start, Board, Round and Blocks are shared with BlockRuleTests, so changing a path or the round
 * sequence here affects both classes. The cases covered are the preview, one shot and its round,
 * winning, failing through the revive panel, and continuing by video.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The level-battle jobs of issue 4, played from the menu through the example's scene and player.
public class BattleTests
{
    /// <summary>
    /// Clicks a level button of the menu list once the level number is appended, as in Items + 1
    /// for the first level.
    /// </summary>
    public const string Items = "click Canvas/UIMain/CenterContent/Scroll View/Viewport/Content/UILevelHorizontal(Clone)/Level";
    /// <summary>
    /// Path prefix of the battle board's tiles; tests append a tile name such as Square or a
    /// #-index such as #0.
    /// </summary>
    public const string Board = "MapRoot/LevelBuilder/TileLevelParent/oooo/layerParent/";
    public const string Ok = "click Canvas/UIBattle/PerviewPlane/Perview/BG/Button";
    /// <summary>
    /// One whole round: shoot from the touch at 2 5, let the balls leave, then make a ball hit the
    /// bottom wall. Tests repeat it to move the rows down.
    /// </summary>
    public static readonly string[] Round = { "press 2 5", "release", "wait 1.5", "collide MapRoot/WallCollider/WallButtom", "wait 1.5" };

    /// <summary>
    /// Read through the game singleton on every use, so it gives the colliders of whichever level
    /// is loaded at that moment.
    /// </summary>
    public static List<BaseCollider> Blocks => GameController._instance.mapRoot._baseColliders;
    static ShootGun Gun => GameController._instance.mapRoot.shootGun;

    // Starts a level from the menu and presses OK; levels past 2 need the earlier ones starred first.
    public static Play Start(int level)
    {
        Play p = new Play();
        if (level > 2)
        {
            // For level 3 this writes {"1":{"ID":1,"ScoreStar":1},"2":{"ID":2,"ScoreStar":1}}, one
            // star on each earlier level. Boot is called after the write, so the booted game
            // starts with these stars.
            PlayerPrefs.SetString("JdataStar", "{" + string.Join(",", Enumerable.Range(1, level - 1).Select(i => "\"" + i + "\":{\"ID\":" + i + ",\"ScoreStar\":1}")) + "}");
            p.Boot();
        }
        // Leaves the battle running: the level is picked, the preview's OK is pressed, and each
        // step gets a second to settle.
        p.Run(Items + level, "wait 1", Ok, "wait 1");
        return p;
    }

    /// <summary>
    /// Uses activeInHierarchy, so an object under an inactive parent counts as hidden.
    /// </summary>
    static bool Active(Play p, string path) => p.Player.Find(path).activeInHierarchy;

    [Fact]
    public void PreviewShowsBoardAndBallCountAndVideoAddsFiveBalls()
    {
        Play p = new Play();
        string screen = p.Run(Items + "1", "wait 1", "show MapRoot/LevelBuilder", "show Canvas/UIBattle");
        // One screen line per square tile on the board; level 1 has seven.
        Assert.Equal(7, screen.Split('\n').Count(l => l.StartsWith(Board + "Square/Text: ")));
        Assert.Contains("PerviewPlane/Perview/BG/Title: Level Preview", screen);
        Assert.Contains("Canvas/UIBattle/BallCountText: 5", screen);
        // The add-ball button is pressed on the preview before OK; the count goes from 5 to 10,
        // and the gun holds that many balls.
        p.Run("click Canvas/UIBattle/PerviewPlane/Perview/BG/AddBallButton", "wait 1", Ok, "wait 1");
        Assert.Contains("Canvas/UIBattle/BallCountText: 10", p.Run("show Canvas/UIBattle/BallCountText"));
        Assert.Equal(10, Gun.Balllist.Count);
    }

    [Fact]
    public void ShotFiresBallsOneByOneHitsBlockAndEndsRoundOnTheFloor()
    {
        Play p = Start(1);
        // Only 0.05 s after release, so just the first ball has left; the balls fire one after
        // another.
        p.Run("press 2 5", "release", "wait 0.05");
        Assert.Single(p.Player.BallsInFlight());
        string screen = p.Run("collide " + Board + "#0", "show " + Board + "#0", "show Canvas/UIBattle/TopPlane");
        Assert.Contains(Board + "#0/Text: 1", screen);
        Assert.Contains("TitleScore: 1", screen);
        // One point fills the star bar to 0.1, compared to three decimals.
        Assert.Equal(0.1f, p.Player.Find("Canvas/UIBattle/TopPlane/BG/StarScorll/Image").GetComponent<Slider>().value, 3);
        p.Run("wait 1");
        Assert.Equal(5, p.Player.BallsInFlight().Count);
        // A ball on the bottom wall ends the round: the count shows 5 again and every block moves
        // one row lower.
        screen = p.Run("collide MapRoot/WallCollider/WallButtom", "wait 1", "show Canvas/UIBattle/BallCountText");
        Assert.Contains("BallCountText: 5", screen);
        // Level 1 starts with rows 7,7,7,6,6,6,6 (see the restart check below), so one round gives
        // 6,6,6,5,5,5,5.
        Assert.Equal(new[] { 6, 6, 6, 5, 5, 5, 5 }, Blocks.Select(b => (int)b.transform.localPosition.y));
        Assert.False(Gun.isShooting);
        p.Run("press 2 5", "release", "wait 0.2");
        Assert.NotEmpty(p.Player.BallsInFlight());
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ClearingTheBoardWinsSavesStarsPaysDiamondsThenNextOrHome(bool next)
    {
        Play p = Start(1);
        p.Run("press 2 5", "release", "wait 1");
        // Each of the seven tiles is collided once while the balls are out.
        p.Run(Enumerable.Range(0, 7).Select(i => "collide " + Board + "#" + i).ToArray());
        // The round must still end on the bottom wall before the settlement panel shows the win.
        string screen = p.Run("collide MapRoot/WallCollider/WallButtom", "wait 2", "show Canvas/UISettlement");
        Assert.Contains("SuccessPlane/LevelTitle: Level Complete", screen);
        Assert.True(new[] { 1, 2, 3 }.All(i => Active(p, "Canvas/UISettlement/SuccessPlane/Stars/Star" + i)));
        // Clearing level 1 saves three stars under ID 1, in the same prefs key that Start writes.
        Assert.Contains("\"1\":{\"ID\":1,\"ScoreStar\":3}", PlayerPrefs.GetString("JdataStar"));
        // Gems start at 100 and grow by the diamonds collected in the level, which here are two or
        // three.
        Assert.Equal(100 + GameController._instance.mapRoot.diamondCount, mGameData.CurrentGems);
        Assert.InRange(GameController._instance.mapRoot.diamondCount, 2, 3);
        if (next)
        {
            Assert.Contains("MapRoot/Quad/Level: Lv.2", p.Run("click Canvas/UISettlement/SuccessPlane/NextLevel", "wait 1", "show MapRoot/Quad"));
            Assert.Equal(8, Gun.Balllist.Count);
        }
        else
        {
            // Home asks for confirmation, and Sure closes the battle.
            p.Run("click Canvas/UISettlement/SuccessPlane/Home", "click Canvas/UISettlement/dialog/BG/Sure", "wait 1");
            Assert.True(Active(p, "Canvas/UIMain") && !Active(p, "Canvas/UIBattle"));
            // Starting level 2 from the menu afterwards must print no error.
            Assert.DoesNotContain("error", p.Run(Items + "2", "wait 1"));
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BlockOnTheFloorOpensReviveThenRejectOrTimeoutFails(bool reject)
    {
        Play p = Start(1);
        // Level 1's lowest row starts at y 6 and each round drops it by one, so six rounds bring
        // blocks to the floor and open the revive panel.
        for (int i = 0; i < 6; i++) p.Run(Round);
        Assert.True(Active(p, "Canvas/UISettlement/Reborn"));
        // The revive timer has just started, so its fill is still between 0.9 and 1.
        Assert.InRange(p.Player.Find("Canvas/UISettlement/Reborn/BG/ContinueButton/Remain").GetComponent<Image>().fillAmount, 0.9f, 1f);
        // Rejecting and letting ten seconds pass both end on the failed screen with the revive
        // panel closed.
        string screen = p.Run(reject ? "click Canvas/UISettlement/Reborn/BG/RejectButton" : "wait 10", "show Canvas/UISettlement");
        Assert.Contains("FailPlane/Title: Level Failed", screen);
        Assert.False(Active(p, "Canvas/UISettlement/Reborn"));
        if (reject)
        {
            p.Run("click Canvas/UISettlement/FailPlane/ReStart", "click Canvas/UISettlement/dialog/BG/Sure", "wait 1");
            // Restart puts the level back as it began: rows 7,7,7,6,6,6,6, every block live and
            // shown, five balls and the preview open.
            Assert.Equal(new[] { 7, 7, 7, 6, 6, 6, 6 }, Blocks.Select(b => (int)b.transform.localPosition.y));
            Assert.True(Blocks.All(b => !b.isDestory && b.mSprite.enabled));
            Assert.Equal(5, Gun.Balllist.Count);
            Assert.True(Active(p, "Canvas/UIBattle/PerviewPlane"));
        }
        else
        {
            p.Run("click Canvas/UISettlement/FailPlane/Home", "click Canvas/UISettlement/dialog/BG/Sure", "wait 1");
            Assert.True(Active(p, "Canvas/UIMain") && !Active(p, "Canvas/UIBattle"));
        }
    }

    [Fact]
    public void ContinueByVideoClearsTheLowRowsAndResumes()
    {
        Play p = Start(6);
        // Level 6's lowest row starts at 8 (BlockRuleTests sees 6 after two rounds), so eight
        // rounds plus a further second bring the revive panel up.
        for (int i = 0; i < 8; i++) p.Run(Round);
        p.Run("wait 1");
        Assert.True(Active(p, "Canvas/UISettlement/Reborn"));
        p.Run("click Canvas/UISettlement/Reborn/BG/ContinueButton", "wait 1");
        Assert.False(Active(p, "Canvas/UISettlement"));
        // Continuing uses up the revive count, which drops to 0.
        Assert.Equal(0, GameController._instance.mapRoot.CountReborn);
        Assert.True(mGameData.OnBattle);
        // Exactly the blocks below row 3 are destroyed; all others remain.
        Assert.True(Blocks.All(b => b.isDestory == (b.Pos_y < 3)));
        p.Run("press 2 5", "release", "wait 0.2");
        Assert.NotEmpty(p.Player.BallsInFlight());
    }
}
