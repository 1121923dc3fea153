/*
 * Runs each scenario against a time server hosted in the test process, whose Offset shifts the
 * current date by whole days. Every test instance starts its own server, publishes its Url in
 * TIME_SERVER_URL and tears both down in Dispose, and xUnit builds a new instance per test, so no
 * server or offset carries over. Day combines an offset, a reboot and opening the gift panel, so a
 * test can step through calendar days on one Play while the saved progress stays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Daily sign-in, membership, rating prompt and award tips, with the time server running in-process.
public class SignInMemberTests : IDisposable
{
    const string Gift = "click Canvas/UIMain/TopPlane/BG/LoginGifts";
    const string Claim = "click Canvas/UIMain/SignInPlane/BG/SignInButton";
    const string Double = "click Canvas/UIMain/SignInPlane/BG/VedioButton";
    const string Ok = "click Canvas/UIAwardTip/Button";
    readonly TimeServer.Server server = new TimeServer.Server();

    public SignInMemberTests()
    {
        server.Start(0);
        // The Url has to be in the environment before any Play boots, and Dispose clears it again.
        Environment.SetEnvironmentVariable("TIME_SERVER_URL", server.Url);
    }

    public void Dispose()
    {
        server.Stop();
        Environment.SetEnvironmentVariable("TIME_SERVER_URL", null);
    }

    /// <summary>
    /// A null result from Find counts as inactive, and activeInHierarchy also treats a shown child
    /// of a hidden panel as inactive.
    /// </summary>
    static bool Active(Play p, string path)
    {
        GameObject go = p.Player.Find(path);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// Builds year/month/day from UTC now plus days with no zero padding, the form the asserts
    /// expect in SignInTimer and ParagraphTimeStr; days = 1 matches a server Offset of one day.
    /// </summary>
    static string Today(int days = 0)
    {
        DateTime d = DateTime.UtcNow.AddDays(days);
        return d.Year + "/" + d.Month + "/" + d.Day;
    }

    /// <summary>
    /// Sets the offset, reboots, opens the sign-in panel from the gift button and waits half a
    /// second, returning p so calls can chain.
    /// </summary>
    Play Day(Play p, int day)
    {
        server.Offset = TimeSpan.FromDays(day);
        p.Boot();
        p.Run(Gift, "wait 0.5");
        return p;
    }

    [Fact]
    public void SignInGrantsDayOneOnceADay()
    {
        Play p = Day(new Play(), 0);
        string screen = p.Run(Claim, "show Canvas/UIAwardTip");
        // Day one pays 50 gems (100 to 150), ticks Day1 and stamps SignInTimer with today's date.
        Assert.Equal(150, mGameData.CurrentGems);
        Assert.Contains("Items/0/Text: 50", screen);
        Assert.True(p.Player.Find("Canvas/UIMain/SignInPlane/BG/Day1/Check").activeSelf);
        Assert.Equal(Today(), mGameData.SignInTimer);

        Day(p, 0);
        Assert.Equal(Today(), mGameData.SignInTimer);
        // After a same-day reboot the sign-in button is not interactable and shows a GMT hh:mm:ss
        // countdown, and gems stay at 150.
        screen = p.Run(Claim, "show Canvas/UIMain/SignInPlane/BG/SignInButton");
        Assert.Contains("error: not an active, interactable button", screen);
        Assert.Matches("SignInButton/Text: GMT \\d\\d:\\d\\d:\\d\\d", screen);
        Assert.Equal(150, mGameData.CurrentGems);
    }

    [Fact]
    public void DoubleButtonGrantsTheDayTwice()
    {
        Play p = Day(new Play(), 0);
        // Doubling day one shows 100 and lifts gems from 100 to 200, yet it counts as a single
        // sign-in.
        Assert.Contains("Items/0/Text: 100", p.Run(Double, "wait 0.2", "show Canvas/UIAwardTip"));
        Assert.Equal(200, mGameData.CurrentGems);
        Assert.Equal(1, mGameData.CurrentSignInTimes);
    }

    [Fact]
    public void WithoutTimeServerSignInStaysDisabled()
    {
        // With the server stopped before booting, both claim buttons refuse and gems stay at the
        // starting 100.
        server.Stop();
        Play p = Day(new Play(), 0);
        Assert.Contains("error: not an active, interactable button", p.Run(Claim, Double));
        Assert.Equal(100, mGameData.CurrentGems);
    }

    [Fact]
    public void SevenDayCycleGrantsEachDayThenStartsAgain()
    {
        Play p = new Play();
        // Row d holds the gems and per-prop gains expected on day d + 1, and row 7 repeats day
        // one's 50 gems because the eighth day starts a new cycle.
        int[] gems = { 50, 0, 0, 250, 0, 350, 400, 50 };
        int[][] props = { new int[5], new[] { 1, 0, 0, 0, 0 }, new[] { 0, 0, 0, 2, 0 }, new int[5],
            new[] { 0, 3, 0, 0, 0 }, new int[5], new[] { 1, 0, 1, 0, 0 }, new int[5] };
        for (int d = 0; d < 8; d++)
        {
            int before = mGameData.CurrentGems;
            // Prop counts are snapshotted before each claim, so the asserts compare gains rather
            // than totals.
            int[] had = new int[5];
            for (int k = 0; k < 5; k++) had[k] = mGameData.DBPropNums[k.ToString()];
            // Ok closes each award tip before the next day boots.
            string screen = Day(p, d).Run(Claim, Ok);
            Assert.DoesNotContain("error", screen);
            Assert.Equal(gems[d], mGameData.CurrentGems - before);
            for (int k = 0; k < 5; k++) Assert.Equal(props[d][k], mGameData.DBPropNums[k.ToString()] - had[k]);
            // The day index wraps with d % 7, so the eighth claim ticks Day1 again; Day2 being
            // unticked afterwards shows that the earlier ticks were reset.
            Assert.True(p.Player.Find("Canvas/UIMain/SignInPlane/BG/Day" + (d % 7 + 1) + "/Check").activeSelf);
        }
        Assert.False(p.Player.Find("Canvas/UIMain/SignInPlane/BG/Day2/Check").activeSelf);
    }

    [Fact]
    public void DoubleOnALaterDayGrantsThatDayTwice()
    {
        Play p = Day(new Play(), 0);
        p.Run(Claim, Ok);
        // The second day's reward is one of prop 0, so doubling gives 2 while gems stay at day
        // one's 150, and SignInTimer takes the shifted date Today(1).
        Day(p, 1).Run(Double, "wait 0.2", Ok);
        Assert.Equal(2, mGameData.DBPropNums["0"]);
        Assert.Equal(150, mGameData.CurrentGems);
        Assert.Equal(Today(1), mGameData.SignInTimer);
    }

    [Fact]
    public void MembershipIsBoughtOnlyWhenPaidAndRewardsOnceADay()
    {
        Play p = new Play();
        // The member panel is dismissed first, then reopened from the top bar and read back
        // through show.
        string screen = p.Run("click Canvas/UIMember/Close", "click Canvas/UIMain/TopPlane/BG/Member", "show Canvas/UIMember");
        Assert.Contains("Canvas/UIMember/Gain/1: 200 gems every day", screen);
        Assert.Contains("Canvas/UIMember/Buttons/Month/Text: 1 MONTH", screen);
        p.Run("click Canvas/UIMember/Buttons/Week", "wait 0.5");
        // An unpaid week purchase leaves Paragraph empty and the buy buttons showing.
        Assert.Equal("", mGameData.Paragraph);
        Assert.True(Active(p, "Canvas/UIMember/Buttons"));

        UnityEngine.Purchasing.Store.SetForTests(true);
        p.Run("click Canvas/UIMember/Buttons/Month", "wait 0.5");
        // A paid month stores "scription02" and a ParagraphDateTime that starts with the current
        // year and month separated by commas, and it swaps the buttons for the member panel with
        // the loading screen gone.
        Assert.Equal("scription02", mGameData.Paragraph);
        Assert.StartsWith(DateTime.UtcNow.Year + "," + DateTime.UtcNow.Month + ",", mGameData.ParagraphDateTime);
        Assert.True(Active(p, "Canvas/UIMember/MemberPanel") && !Active(p, "Canvas/UIMember/Buttons") && !Active(p, "Canvas/UIWebLoading"));

        screen = p.Run("click Canvas/UIMember/MemberPanel/rewardButton", "wait 0.5", "show Canvas/UIAwardTip", Ok);
        // The daily reward adds 200 gems (100 to 300) and one of prop 4 and stamps
        // ParagraphTimeStr with today, and a second claim on the same day fails.
        Assert.Equal(300, mGameData.CurrentGems);
        Assert.Equal(1, mGameData.DBPropNums["4"]);
        Assert.Contains("Items/6/Text: 1", screen);
        Assert.Equal(Today(), mGameData.ParagraphTimeStr);
        Assert.Contains("error", p.Run("click Canvas/UIMember/MemberPanel/rewardButton"));

        // One server day later the reward is open again: 300 + 200 = 500.
        Day(p, 1).Run("click Canvas/UIMain/TopPlane/BG/Member", "wait 0.5", "click Canvas/UIMember/MemberPanel/rewardButton");
        Assert.Equal(500, mGameData.CurrentGems);
    }

    [Fact]
    public void ExpiredMembershipEnds()
    {
        Play p = new Play();
        UnityEngine.Purchasing.Store.SetForTests(true);
        p.Run("click Canvas/UIMember/Buttons/Week", "wait 0.5");
        // A paid week stores "scription".
        Assert.Equal("scription", mGameData.Paragraph);
        p.Boot();
        Assert.Contains("caculateTimeText: Rewards", p.Run("click Canvas/UIMain/TopPlane/BG/Member", "wait 0.5", "show Canvas/UIMember"));
        server.Stop();
        // With the server stopped, a reboot keeps the membership instead of ending it.
        p.Boot();
        p.Run("click Canvas/UIMain/TopPlane/BG/Member", "wait 0.5");
        Assert.Equal("scription", mGameData.Paragraph);
        server.Start(0);
        Environment.SetEnvironmentVariable("TIME_SERVER_URL", server.Url);
        // Eight days on, the week has run out: Paragraph empties, the buy buttons return, and the
        // state holds through one more reboot.
        server.Offset = TimeSpan.FromDays(8);
        p.Boot();
        p.Run("click Canvas/UIMain/TopPlane/BG/Member", "wait 0.5");
        Assert.Equal("", mGameData.Paragraph);
        Assert.True(Active(p, "Canvas/UIMember/Buttons"));
        p.Boot();
        Assert.Equal("", mGameData.Paragraph);
    }

    /// <summary>
    /// Simulates a level clear by setting currentLevel and opening the settlement success plane
    /// directly, then waits a tenth of a second for it to react.
    /// </summary>
    static void FirstClear(Play p, int level)
    {
        mGameData.currentLevel = level;
        GameController._instance.OpenUISettlement();
        PanelManager.instance.uiSettlement.ShowSuccessPlane();
        p.Run("wait 0.1");
    }

    [Fact]
    public void RatingFiveStarsGoesToStoreOnce()
    {
        Play p = new Play();
        FirstClear(p, 5);
        // Clearing level 5 opens the rating panel without its GoTo button.
        Assert.True(Active(p, "Canvas/UIEvaluatePanel"));
        Assert.False(Active(p, "Canvas/UIEvaluatePanel/GoTo"));
        // Star index 4 is the fifth star, and five stars reveal GoTo and Next.
        p.Run("click Canvas/UIEvaluatePanel/Stars/4/m_StarsButton");
        Assert.True(Active(p, "Canvas/UIEvaluatePanel/GoTo") && Active(p, "Canvas/UIEvaluatePanel/Next"));
        int gems = mGameData.CurrentGems;
        // GoTo grants 20 gems and closes the panel, and a later clear of level 9 no longer asks
        // for a rating.
        Assert.Contains("Items/0/Text: 20", p.Run("click Canvas/UIEvaluatePanel/GoTo", "show Canvas/UIAwardTip", Ok));
        Assert.Equal(gems + 20, mGameData.CurrentGems);
        Assert.False(Active(p, "Canvas/UIEvaluatePanel"));
        FirstClear(p, 9);
        Assert.False(Active(p, "Canvas/UIEvaluatePanel"));
    }

    [Fact]
    public void RatingBelowFiveClosesAfterTwoSeconds()
    {
        Play p = new Play();
        FirstClear(p, 5);
        // Each star click restarts a two-second close: after 1.5 s, a second click and another 1.5
        // s the panel is still open, and 0.6 s more (2.1 s since the last click) closes it.
        p.Run("click Canvas/UIEvaluatePanel/Stars/2/m_StarsButton", "wait 1.5", "click Canvas/UIEvaluatePanel/Stars/1/m_StarsButton", "wait 1.5");
        Assert.True(Active(p, "Canvas/UIEvaluatePanel"));
        Assert.False(Active(p, "Canvas/UIEvaluatePanel/GoTo"));
        p.Run("wait 0.6");
        Assert.False(Active(p, "Canvas/UIEvaluatePanel"));
        // A rating below five does not stop the prompt, which returns on level 9's clear.
        FirstClear(p, 9);
        // Closing the panel by hand drops the pending close, so reopening it and waiting 2.1 s
        // leaves it open.
        p.Run("click Canvas/UIEvaluatePanel/Stars/1/m_StarsButton", "click Canvas/UIEvaluatePanel/Close");
        GameController._instance.OpenUIEvaluatePanel();
        p.Run("wait 2.1");
        Assert.True(Active(p, "Canvas/UIEvaluatePanel"));
    }

    [Fact]
    public void AwardTipShowsItsItemsAndClosesOnOk()
    {
        Play p = new Play();
        // OpenUIAwardTip takes an item count, one sprite per item and the amounts shown in order.
        GameController._instance.OpenUIAwardTip(2, new Sprite[2], new[] { 7, 9 });
        string screen = p.Run("show Canvas/UIAwardTip");
        Assert.Contains("Items/0/Text: 7", screen);
        Assert.Contains("Items/1/Text: 9", screen);
        p.Run(Ok);
        GameController._instance.OpenUIAwardTip(1, new Sprite[1], new[] { 3 });
        screen = p.Run("show Canvas/UIAwardTip", Ok);
        // A later tip with fewer items does not show the extra slot from the earlier one, and Ok
        // hides the tip.
        Assert.DoesNotContain("Items/1", screen);
        Assert.False(Active(p, "Canvas/UIAwardTip"));
    }
}
