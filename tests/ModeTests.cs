/*
 * Drives the treasure and endless modes through the scripted player and checks their scoring,
 * payouts and stored results. Shared helpers hold the command strings, reach the map through
 * GameController, and play a whole treasure volley or one endless round, so each test only sets up
 * state and reads screen text, gems, props and flags afterwards. Treasure tests cover the score
 * tiers, the video double and the cooldown; endless tests cover ball and row growth, game over,
 * restart, the stored best score and the weighted pick of new rows. Random.InitState seeds fix the
 * random rows, so the round counts depend on them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ModeTests
{
    const string Treasure = "click Canvas/UIMain/BottonPlane/BG1/H_BALL";
    const string TreasureOk = "click Canvas/UIH_Battle/PerviewPlane/Button";
    const string Result = "Canvas/UIH_BattleResult/";
    const string Loop = "click Canvas/UIMain/BottonPlane/BG1/LOOP";
    const string LoopOk = "click Canvas/UILoopBattle/PerviewPlane/Button";
    const string Sure = "click Canvas/UISettlement/dialog/BG/Sure";
    const string Floor = "collide MapRoot/WallCollider/WallButtom";

    static MapRoot Map => GameController._instance.mapRoot;

    /// <summary>
    /// True only for a panel that exists and is visible through all its parents; a panel never
    /// created counts as closed.
    /// </summary>
    static bool Open(BaseView view) => view != null && view.gameObject.activeInHierarchy;

    // One treasure volley: 100 balls out, eight hits of 100 on eight blocks, all balls back.
    static string Volley(Play p)
    {
        // Aims at 3,3, fires and waits long enough for the whole volley to leave; the next line
        // expects all 100 balls in flight.
        p.Run(TreasureOk, "wait 1", "press 3 3", "release", "wait 8");
        Assert.Equal(100, p.Player.BallsInFlight().Count);
        // Scripts hits on the blocks indexed #0 to #7, prints the score, lands the balls on the
        // floor wall and, after 3 seconds, prints the result panel; the caller reads all of it
        // from one returned string.
        return p.Run(Enumerable.Range(0, 8).Select(i => "collide MapRoot/LevelBuilder/TileLevelParent/oooo/layerParent/#" + i)
            .Concat(new[] { "show Canvas/UIH_Battle/TopPlane/BG/TitleScore", Floor, "wait 3", "show Canvas/UIH_BattleResult" }).ToArray());
    }

    [Fact]
    public void TreasurePaysItsTierOncePerCooldownAndDoublesByVideo()
    {
        Play p = new Play();
        Assert.Contains("MapRoot/Quad/Level: TREASURE", p.Run(Treasure, "wait 1", "show MapRoot/Quad"));
        string screen = Volley(p);
        Assert.Contains("TitleScore: 800", screen);
        Assert.Equal(1f, Time.timeScale);
        // The star bar fills as score over the three-star target, so 800 against a target of 1600
        // would read 0.5.
        Assert.Equal(800f / mGameData.threeStar, PanelManager.instance.uIH_Battle.transform.Find("TopPlane/BG/StarScorll/Image/FillImage").GetComponent<Slider>().value);
        Assert.Contains(Result + "Result/CurretScore: 800", screen);
        Assert.Contains(Result + "Result/Gift/Item0/Count: 50", screen);
        Assert.Equal(150, mGameData.CurrentGems);
        Assert.True(mGameData.isAward);
        // 800 is tier 1, paying 50 gems: the starting 100 becomes 150, the cooldown flag is set,
        // and remainHour counts the hours left in the day plus 6, so at 14:00 it is 23 - 14 + 6 =
        // 15.
        Assert.Equal(23 - System.DateTime.Now.Hour + 6, mGameData.remainHour);

        // The video button doubles the paid tier: the slot shows 100 and gems go from 150 to 200.
        screen = p.Run("click " + Result + "Result/TwoAwardButton", "wait 2", "show Canvas/UIH_BattleResult");
        Assert.Contains("Item0/Count: 100", screen);
        Assert.Equal(200, mGameData.CurrentGems);

        p.Run("click " + Result + "Result/Button", "wait 1");
        Assert.True(Open(PanelManager.instance.uIH_Battle) && !Open(PanelManager.instance.uIH_BattleResult));
        Assert.Equal(0, mGameData.CurrentScore);
        // Continue returns to battle with score reset to 0; a second 800 volley inside the
        // cooldown pays nothing and leaves the video button disabled.
        screen = Volley(p);
        Assert.Contains(Result + "Result/CurretScore: 800", screen);
        Assert.Equal(200, mGameData.CurrentGems);
        Assert.False(PanelManager.instance.uIH_BattleResult.transform.Find("Result/TwoAwardButton").GetComponent<Button>().interactable);

        // Closing the result asks for confirmation; Sure returns to the main menu and closes the
        // treasure battle.
        p.Run("click " + Result + "CloseButton", "wait 1", Sure, "wait 1");
        Assert.True(Open(PanelManager.instance.uiMain) && !Open(PanelManager.instance.uIH_Battle));
    }

    // A round of the endless run: shoot, optionally hit the first block, and bring the balls back.
    static void Round(Play p, bool hit)
    {
        // Fires from 3,3 and waits 1.5 seconds so the balls are out before any scripted hit.
        p.Run("press 3 3", "release", "wait 1.5");
        Transform parent = Map.levelBuilder.TileLevelParent.transform;
        // Picks the first child still alive that is a ChunkCollider; First throws if no such block
        // is left.
        int block = Enumerable.Range(0, parent.childCount).First(i => parent.GetChild(i).GetComponent<BaseCollider>() is ChunkCollider c && !c.isDestory);
        if (hit) p.Run("collide MapRoot/LevelBuilder/TileLevelParent/#" + block);
        // Landing on the floor wall ends the round; the 2-second wait lets the next ball and row
        // be added.
        p.Run(Floor, "wait 2");
    }

    static int RoundsToTheEnd(Play p)
    {
        int rounds = 0;
        // Plays empty rounds until the endless result panel shows, capped at 20 so a board that
        // never fills cannot loop forever.
        while (!Host.Objects.Any(o => o.name == "UILoopResult" && o.activeInHierarchy) && rounds < 20)
        {
            Round(p, false);
            rounds++;
        }
        return rounds;
    }

    [Fact]
    public void EndlessAddsABallAndARowEachRoundUntilABlockLands()
    {
        Play p = new Play();
        // Seed 2 fixes the rows built by the endless mode, and with them the round counts of 11
        // and 12 below.
        Random.InitState(2);
        p.Run(Loop, "wait 1", LoopOk, "wait 1");
        Assert.Single(Map.shootGun.Balllist);
        Assert.All(Map._baseColliders, c => Assert.Equal(12, c.Pos_y));
        Assert.All(Map._baseColliders.OfType<ChunkCollider>(), c => Assert.InRange(c.Score, 1, 2));
        // One hit scores 1; the round adds a ball (1 to 2) and a new row at height 12, pushing the
        // old row down to 11.
        Round(p, true);
        Assert.Equal(2, Map.shootGun.Balllist.Count);
        Assert.Contains("TitleScore: 1", p.Run("show Canvas/UILoopBattle"));
        Assert.Contains(Map._baseColliders, c => c.Pos_y == 12);
        Assert.Contains(Map._baseColliders, c => c.Pos_y == 11);

        // With no further hits a block lands after 11 more rounds, and the result keeps the score
        // 1 as both current and best.
        Assert.Equal(11, RoundsToTheEnd(p));
        string screen = p.Run("show Canvas/UILoopResult");
        Assert.Contains("Result/CurretScore: 1", screen);
        Assert.Contains("Result/MaxScore: 1", screen);

        // Restart confirms through the dialog, resets to one ball and shows the loop preview
        // again, with mGameModel reading C_Battle at that point.
        p.Run("click Canvas/UILoopResult/Result/ReStart", "wait 1", Sure, "wait 1");
        Assert.Single(Map.shootGun.Balllist);
        Assert.Equal(GameModel.C_Battle, mGameData.mGameModel);
        p.Run(LoopOk, "wait 1");
        // The second run lasts 12 rounds with no hits, so its score 0 leaves the best at 1; Boot
        // then shows the best was stored.
        Assert.Equal(12, RoundsToTheEnd(p));
        screen = p.Run("show Canvas/UILoopResult", "click Canvas/UILoopResult/Result/Home", "wait 1", Sure, "wait 1");
        Assert.Contains("Result/CurretScore: 0", screen);
        Assert.Contains("Result/MaxScore: 1", screen);
        Assert.True(Open(PanelManager.instance.uiMain) && !Open(PanelManager.instance.uILoopBattle));
        p.Boot();
        Assert.Equal(1, mGameData.MaxScore);
    }

    // Tier by score (800/3000/8000/12000/15000), each plus the collected diamonds; props from tiers 3-5;
    // gift 1's score starts the cooldown; inside the cooldown only diamonds are paid and the video is off;
    // the result panel shows a slot with its count for each thing paid.
    [Theory]
    [InlineData(799, 0, false, 0, "", false, "")]
    [InlineData(799, 3, false, 3, "", false, "Item0/Count: 3")]
    [InlineData(800, 2, false, 52, "", true, "Item0/Count: 52")]
    [InlineData(3000, 0, false, 100, "", true, "Item1/Count: 100")]
    [InlineData(8000, 1, false, 151, "1", true, "Item2/Count: 151, Item8/Count: 1")]
    [InlineData(12000, 0, false, 200, "33", true, "Item3/Count: 200, Item7/Count: 2")]
    [InlineData(15000, 0, false, 300, "0022", true, "Item4/Count: 300, Item6/Count: 2, Item10/Count: 2")]
    [InlineData(15000, 4, true, 4, "", true, "Item0/Count: 4")]
    [InlineData(15000, 0, true, 0, "", true, "")]
    public void TreasureTierRule(int score, int diamonds, bool cooling, int gems, string props, bool awardAfter, string slots)
    {
        Play p = new Play();
        p.Run(Treasure, "wait 1");
        // Score, diamonds and the cooldown flag are set directly and the result panel is opened by
        // hand, so only the payout code runs; gems start at 0 so the payout reads exactly.
        mGameData.CurrentGems = 0;
        mGameData.CurrentScore = score;
        mGameData.isAward = cooling;
        Map.diamondCount = diamonds;
        GameController._instance.OpenUIH_BattleResult();
        PanelManager.instance.uIH_BattleResult.ShowH_BattleGift();
        string shown = p.Run("wait 1", "show " + Result + "Result/Gift");
        Assert.Equal(gems, mGameData.CurrentGems);
        // Flattens owned props into one string, each key repeated by its count: key 3 twice gives
        // 33, keys 0 and 2 twice each give 0022, in the dictionary's enumeration order.
        Assert.Equal(props, string.Concat(mGameData.DBPropNums.Where(e => e.Value > 0).SelectMany(e => Enumerable.Repeat(e.Key, e.Value))));
        Assert.Equal(awardAfter, mGameData.isAward);
        // Strips the gift path from each printed line and joins the rest, so two slots read as
        // Item4/Count: 300, Item6/Count: 2.
        Assert.Equal(slots, string.Join(", ", shown.Split('\n', System.StringSplitOptions.RemoveEmptyEntries).Select(l => l.Substring((Result + "Result/Gift/").Length))));
        // The video double is offered only outside the cooldown.
        Assert.Equal(!cooling, PanelManager.instance.uIH_BattleResult.transform.Find("Result/TwoAwardButton").GetComponent<Button>().interactable);
    }

    // Each of the 11 cells of a new top row picks a LoopWeight entry by weight (entry k is tile k-1,
    // entry 0 is empty); blocks get CurrenNum x [0.7, 1.2) durability, or x [1.3, 2) for about one in five.
    [Fact]
    public void LoopRowPickFollowsTheWeights()
    {
        Play p = new Play();
        p.Run(Loop, "wait 1");
        // Seeding after entering the mode makes the 200 rows below independent of any random draws
        // made during setup.
        Random.InitState(7);
        Transform parent = Map.levelBuilder.TileLevelParent.transform;
        Dictionary<string, int> counts = new Dictionary<string, int>();
        int blocks = 0, high = 0;
        // Builds rows 2 to 201, 200 rows of 11 cells, 2200 cells in all; CurrenNum must equal the
        // row number after each call.
        for (int row = 2; row <= 201; row++)
        {
            int before = parent.childCount;
            Map.CreateLoopPatternBlock();
            Assert.Equal(row, Map.CurrenNum);
            // Only children added by this call belong to the new row, and each must sit at height
            // 12.
            for (int i = before; i < parent.childCount; i++)
            {
                Transform t = parent.GetChild(i);
                Assert.Equal(12f, t.localPosition.y);
                if (t.GetComponent<BaseCollider>() is ChunkCollider c)
                {
                    // Durability for row r runs from (int)(0.7r) to (int)(2r), so row 10 allows 7
                    // to 20; a score above 1.2r counts in the high band.
                    Assert.InRange(c.Score, (int)(row * 0.7f), (int)(row * 2f));
                    blocks++;
                    if (c.Score > row * 1.2f) high++;
                }
                // Counts cells by tile name; the test treats the shortfall from 2200 as the empty
                // cells.
                counts[t.name] = counts.GetValueOrDefault(t.name) + 1;
            }
        }
        // 2200 cells, 20 per unit of weight (LoopWeight.json, total 110). A roll r in [0, 110) takes the first entry
        // whose running total passes r.
        var expected = new Dictionary<string, int> { { "Square", 800 }, { "Triangle1", 80 }, { "Triangle2", 80 }, { "Triangle3", 80 },
            { "Triangle4", 80 }, { "SwitchSquare", 60 }, { "SwitchSquare (1)", 60 }, { "BoomSquare", 60 }, { "AdditionSquare", 160 },
            { "DoubleSquare", 60 }, { "HorizontalBar", 40 }, { "VerticalBar", 40 } };
        Assert.Equal(expected.Keys.OrderBy(k => k), counts.Keys.OrderBy(k => k));
        // Each tile must stay within 30% of its expected count, empties within 15% of 600 (weight
        // 30), and the high band within 30% of 21% of all blocks.
        Assert.All(expected, e => Assert.InRange(counts[e.Key], e.Value * 0.7, e.Value * 1.3));
        Assert.InRange(2200 - counts.Values.Sum(), 600 * 0.85, 600 * 1.15);
        Assert.InRange(high, blocks * 0.21 * 0.7, blocks * 0.21 * 1.3);
    }
}
