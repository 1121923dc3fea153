/*
 * Checks single block and prop rules. Each test starts a level through BattleTests.Start, then
 * either calls block methods directly (OnRaycast, ResetChunk, InitProp, Host.Collide) or runs
 * commands through Play. Blocks are found by grid cell through At, so a lookup made after a round
 * sees whichever block now holds that cell. Levels are picked for their layout: 1 for plain and
 * diamond blocks, 3 for switches, 4 for Judge, 5 for props and 6 for rows above the field.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The block and prop rules the level battle rests on: hits, Judge, switches, prop life and the round move.
public class BlockRuleTests
{
    /// <summary>
    /// Finds the block now in grid cell x,y; First throws if no block is there.
    /// </summary>
    static BaseCollider At(int x, int y) => BattleTests.Blocks.First(b => b.Pos_x == x && b.Pos_y == y);

    [Fact]
    public void HitDealsAtMostTheScoreDestroysAtZeroAndFixedOrDestroyedBlocksIgnoreHits()
    {
        Play p = BattleTests.Start(1);
        ChunkCollider block = (ChunkCollider)At(3, 7);
        // A 9999 hit adds only 2 to the score, so the damage is capped by what the block has left.
        block.OnRaycast(9999);
        Assert.Equal(2, mGameData.CurrentScore);
        Assert.Equal(2, mGameData.gainScore);
        // A destroyed block stays active in the scene but loses its sprite and its collider.
        Assert.True(block.isDestory && block.Score <= 0 && block.gameObject.activeSelf);
        Assert.False(block.mSprite.enabled || block.GetComponent<Collider2D>().enabled);
        // Hitting it again adds nothing.
        block.OnRaycast(1);
        Assert.Equal(2, mGameData.CurrentScore);
        Assert.Contains("TitleScore: 2", p.Run("show Canvas/UIBattle/TopPlane"));

        ChunkCollider diamond = BattleTests.Blocks.OfType<ChunkCollider>().First(b => b.isDiamond && !b.isDestory);
        // Destroying a diamond block counts one diamond.
        diamond.OnRaycast(9999);
        Assert.Equal(1, GameController._instance.mapRoot.diamondCount);

        // A copy of one of the builder's tile prefabs is set to 3 and keeps 3 after a hit, so this
        // block type ignores hits.
        ChunkCollider fixation = Object.Instantiate(GameController._instance.mapRoot.levelBuilder._tiles[12].gameObject).GetComponent<ChunkCollider>();
        fixation.initChunk(3);
        fixation.OnRaycast(1);
        Assert.Equal(3, fixation.Score);
    }

    [Fact]
    public void JudgeKeepsBlocksStandingOnFixedBlocksAndTheRestMoveDown()
    {
        Play p = BattleTests.Start(4);
        At(8, 7).OnRaycast(9999);
        p.Run(BattleTests.Round);
        // At runs after the round, so these checks find blocks by their new rows and confirm that
        // the drawn height matches the row.
        Assert.Equal(6, At(5, 6).transform.localPosition.y);
        Assert.Equal(5, At(5, 5).transform.localPosition.y);
        Assert.Equal(6, At(2, 6).transform.localPosition.y);
        Assert.Equal(5, At(4, 5).transform.localPosition.y);
        Assert.Equal(7, At(1, 7).transform.localPosition.y);
        // The destroyed block at 8,7 keeps its row, and a block named Square is still found in
        // that cell.
        Assert.Equal(7, At(8, 7).Pos_y);
        Assert.NotNull(BattleTests.Blocks.FirstOrDefault(b => b.name == "Square" && b.Pos_x == 8 && b.Pos_y == 7));
    }

    [Fact]
    public void SwitchIgnoresHitsWhileClosedAndAlternatesEachRound()
    {
        Play p = BattleTests.Start(3);
        SwitchChunkCollider closed = (SwitchChunkCollider)At(5, 8);
        SwitchChunkCollider open = (SwitchChunkCollider)At(8, 8);
        closed.OnRaycast(1);
        open.OnRaycast(1);
        // One hit each: the closed switch keeps 3, and the open one drops to 2.
        Assert.Equal(new[] { 3, 2 }, new[] { closed.Score, open.Score });
        // The closed state shows as the Sprite/lSprite child being active.
        Assert.True(closed.transform.Find("Sprite/lSprite").gameObject.activeSelf);
        // One round swaps the two states.
        p.Run(BattleTests.Round);
        Assert.False(closed.isClosed);
        Assert.True(open.isClosed);
        closed.OnRaycast(1);
        Assert.Equal(2, closed.Score);
        // ResetChunk opens the switch and restores its score of 3.
        open.ResetChunk();
        Assert.False(open.isClosed);
        Assert.Equal(3, open.Score);
    }

    [Fact]
    public void X2PropSendsOneTwinAndLivesOutItsRoundWhileAnUnusedPropMovesOn()
    {
        Play p = BattleTests.Start(5);
        PropBaseCollider used = (PropBaseCollider)At(5, 5);
        PropBaseCollider unused = (PropBaseCollider)At(3, 6);
        // Board tile #13 is triggered twice while the balls are out; afterwards 13 balls are in
        // flight, two of them with the double buff.
        p.Run("press 2 5", "release", "wait 1.5", "trigger " + BattleTests.Board + "#13", "trigger " + BattleTests.Board + "#13");
        Assert.Equal(13, p.Player.BallsInFlight().Count);
        Assert.Equal(2, p.Player.BallsInFlight().Count(b => b.IsHasDoubleBuff));
        RigdiBall twin = p.Player.BallsInFlight().First(b => b.IsHasDoubleBuff);
        ChunkCollider block = (ChunkCollider)At(0, 8);
        // Makes the twin hit the block at 0,8 directly, moving left.
        Host.Collide(twin.gameObject, block.GetComponent<Collider2D>(), twin.transform.position, Vector2.left);
        Assert.Equal(2, block.Score);
        p.Run("collide MapRoot/WallCollider/WallButtom", "wait 1.5");
        // After the round the gun holds 12 balls, one fewer than were in flight.
        Assert.Equal(12, GameController._instance.mapRoot.shootGun.Balllist.Count);
        Assert.True(used.isDestory && !used.mSprite.enabled);
        // The used prop is hidden and destroyed yet still moves down with its row, from 5 to 4,
        // while the unused one goes from 6 to 5.
        Assert.Equal(4, used.Pos_y);
        Assert.False(unused.isDestory || unused.HasUsed);
        Assert.Equal(5, unused.Pos_y);
        // InitProp makes the used prop live and unused again.
        used.InitProp(1);
        Assert.False(used.isDestory || used.HasUsed);
    }

    [Fact]
    public void ColumnBarHitsTheBlocksOfItsColumn()
    {
        Play p = BattleTests.Start(5);
        BaseCollider top = At(7, 9);
        // The top block is shifted 0.0001 in x, so it sits just off its column line when tile #12
        // fires.
        top.transform.position += new Vector3(0.0001f, 0, 0);
        p.Run("press 2 5", "release", "wait 1.5", "trigger " + BattleTests.Board + "#12");
        Assert.Equal(new[] { 1, 2 }, new[] { ((ChunkCollider)top).Score, ((ChunkCollider)At(5, 9)).Score });
    }

    [Fact]
    public void RoundMovesEveryRowDownAndRevealsRowsReachingTheField()
    {
        Play p = BattleTests.Start(6);
        BaseCollider top = At(1, 14);
        // Row 14 lies above the field, so the block starts hidden.
        Assert.False(top.mSprite.enabled);
        p.Run(BattleTests.Round);
        Assert.Equal(13, top.Pos_y);
        Assert.False(top.mSprite.enabled);
        // The first round took it from 14 to 13, still hidden; this second round brings it to 12,
        // where it is shown.
        p.Run(BattleTests.Round);
        Assert.Equal(12, top.transform.localPosition.y);
        Assert.True(top.mSprite.enabled);
        // Rows now sit at 6, 8, 10 and 12, every second row, two rows below where they started.
        Assert.Equal(new[] { 6, 8, 10, 12 }, BattleTests.Blocks.Select(b => b.Pos_y).Distinct().OrderBy(y => y));
    }
}
