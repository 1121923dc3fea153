/*
 * Drives the shop, ad and remove-ads flows end to end through Play scripts of click, wait, show,
 * press, collide and quit steps, then checks mGameData, the UnityAdsAndAdmob flags and the text
 * that Run or Play.Log returns. Store.SetForTests decides whether the next purchase is paid and
 * which products a restore reports, so each purchase test tries unpaid first and only then turns
 * payment on. Each test builds a new Play, and the asserts read its starting wallet as 100 gems.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    const string Shop = "click Canvas/UIMain/BottonPlane/BG1/Shop", Balls = "click Canvas/UIMain/BottonPlane/BG1/BALL";
    const string Gen = "Canvas/UIShopPlane/BG/Gen/", Skin1 = "click Canvas/UIShopPlane/BG/Hoodle/Content/1", Close = "click Canvas/UIShopPlane/CloseButton";
    const string Level1 = "click Canvas/UIMain/CenterContent/Scroll View/Viewport/Content/UILevelHorizontal(Clone)/Level1";
    const string Setting = "click Canvas/UIMain/TopPlane/BG/Setting", Ok = "click Canvas/UIBattle/PerviewPlane/Perview/BG/Button";
    /// <summary>
    /// The path ends in '#' so a tile index can be appended, as in Square + 3 for the fourth tile
    /// collider.
    /// </summary>
    const string Square = "collide MapRoot/LevelBuilder/TileLevelParent/oooo/layerParent/#";

    /// <summary>
    /// Reads the Button's interactable flag, which the remove-ads tests use to see whether a
    /// purchase button is still offered.
    /// </summary>
    static bool Usable(Play p, string path) => p.Player.Find(path).GetComponent<Button>().interactable;

    [Fact]
    public void PackIsGrantedOnlyWhenTheStorePays()
    {
        Play p = new Play();
        p.Run(Shop, "click " + Gen + "Products/0", "click " + Gen + "Products/6");
        // Before payment both product clicks leave the 100 starting gems, the prop counts and the
        // award tip untouched.
        Assert.Equal(100, mGameData.CurrentGems);
        Assert.Equal(0, mGameData.DBPropNums["0"]);
        Assert.Null(p.Player.Find("Canvas/UIAwardTip"));
        Store.SetForTests(true);
        string tip = p.Run("click " + Gen + "Products/6", "show Canvas/UIAwardTip");
        // Once paid, pack 6 adds 5000 gems (100 + 5000 = 5100) and 15 each of props 0 and 4, and
        // the tip lists those amounts.
        Assert.Equal(5100, mGameData.CurrentGems);
        Assert.Equal(new[] { 15, 0, 0, 0, 15 }, Enumerable.Range(0, 5).Select(i => mGameData.DBPropNums[i + ""]));
        Assert.Contains("Items/0/Text: 5000", tip);
        Assert.Contains("Items/2/Text: 15", tip);
    }

    [Fact]
    public void FreeGemsVideoAddsFiftyOncePerClick()
    {
        Play p = new Play();
        string tip = p.Run(Shop, "click " + Gen + "Vedio", "wait 1", "show Canvas/UIAwardTip");
        // Each video click adds 50 gems: 100 becomes 150, and the second click makes 200, so there
        // is one reward per click.
        Assert.Equal(150, mGameData.CurrentGems);
        Assert.Contains("Items/0/Text: 50", tip);
        p.Run("click " + Gen + "Vedio", "wait 1");
        Assert.Equal(200, mGameData.CurrentGems);
    }

    [Fact]
    public void BallSkinIsBoughtThenPutInUseAndTheNextBattleUsesIt()
    {
        Play p = new Play();
        // With only 100 gems, clicking skin 1 brings up the gem page; Close then returns to the
        // ball page instead of leaving the shop.
        Assert.Contains("BG/Gen/ShopName", p.Run(Balls, Skin1, "show Canvas/UIShopPlane/BG"));
        Assert.Contains("BG/Hoodle/BallText", p.Run(Close, "show Canvas/UIShopPlane/BG"));
        Assert.Equal(100, mGameData.CurrentGems);
        mGameData.CurrentGems = 800;
        // With 800 gems the skin costs all of them, leaving 0; buying marks it owned in
        // DBBallPerfabs but keeps ball 0 in use.
        p.Run(Skin1);
        Assert.Equal(0, mGameData.CurrentGems);
        Assert.True(mGameData.DBBallPerfabs["1"]);
        Assert.Equal(0, mGameData.CurrentBallPerfabs);
        // A second click on the owned skin selects it, and the ball spawned in level 1 then
        // carries the BallSkin1 sprite.
        p.Run(Skin1, Close, Level1, "wait 1");
        Assert.Equal(1, mGameData.CurrentBallPerfabs);
        RigdiBall ball = Host.Objects.SelectMany(o => o.GetComponents<RigdiBall>()).First();
        Assert.Equal("BallSkin1", ball.transform.Find("Sprite").GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void BoomEffectIsBoughtThenPutInUse()
    {
        Play p = new Play();
        p.Run(Balls, "click Canvas/UIShopPlane/BG/Hoodle/BoomEffectButton");
        string effect1 = "click Canvas/UIShopPlane/BG/BoomEffect/Scroll View/Viewport/Content/#1/Background/Button";
        // The effect is unaffordable at 100 gems, so the first click buys nothing.
        p.Run(effect1);
        Assert.False(mGameData.DBBoomPerfabs["1"]);
        mGameData.CurrentGems = 800;
        p.Run(effect1);
        Assert.Equal(0, mGameData.CurrentGems);
        Assert.True(mGameData.DBBoomPerfabs["1"]);
        Assert.Equal(0, mGameData.CurrentBoomEffectPerfab);
        // As with skins, buying and selecting take separate clicks.
        p.Run(effect1);
        Assert.Equal(1, mGameData.CurrentBoomEffectPerfab);
        p.Run("quit");
        // Quitting and booting again keeps effect 1 selected, so the choice outlives a restart.
        p.Boot();
        Assert.Equal(1, mGameData.CurrentBoomEffectPerfab);
    }

    [Fact]
    public void RemoveAdsIsOwnedOnlyWhenPaidAndARestartKeepsIt()
    {
        Play p = null;
        // Play.Log returns what is logged while its action runs, and creating the Play is expected
        // to show a banner.
        Assert.Contains("Ads: banner", Play.Log(() => p = new Play()));
        p.Run(Shop, "click " + Gen + "Products/9", Close, Setting, "click Canvas/UIMain/SettingPlane/NOADSButton");
        // Unpaid clicks on both remove-ads buttons leave isADSShow and isNoADS both true and the
        // settings button still usable.
        Assert.True(UnityAdsAndAdmob.isADSShow && UnityAdsAndAdmob.isNoADS);
        Assert.True(Usable(p, "Canvas/UIMain/SettingPlane/NOADSButton"));
        Store.SetForTests(true);
        p.Run("click Canvas/UIMain/SettingPlane/NOADSButton");
        // Once paid, the remove-ads buttons on the settings and sign-in planes stop being
        // interactable.
        Assert.False(Usable(p, "Canvas/UIMain/SettingPlane/NOADSButton"));
        Assert.False(Usable(p, "Canvas/UIMain/SignInPlane/NOADSButton"));
        string log = Play.Log(() => { p.Boot(); p.Run(Shop, Close, Level1, "wait 1"); });
        // After a reboot and a level, a banner is not logged twice in a row and no interstitial
        // appears, while the shop and battle-preview remove-ads buttons stay disabled.
        Assert.DoesNotContain("Ads: banner banner", log);
        Assert.DoesNotContain("Ads: interstitial", log);
        Assert.False(Usable(p, Gen + "Products/9"));
        Assert.False(Usable(p, "Canvas/UIBattle/PerviewPlane/NOADSButton"));
    }

    [Fact]
    public void RestoreReappliesRemoveAdsOnlyWhenTheStoreRestoresIt()
    {
        Play p = new Play();
        string restore = "click Canvas/UIMain/SettingPlane/Restore";
        // The first argument false keeps purchases unpaid, and the remaining strings are the
        // products a restore reports.
        Store.SetForTests(false, "gems100");
        p.Run(Setting, restore);
        Assert.True(UnityAdsAndAdmob.isADSShow && UnityAdsAndAdmob.isNoADS);
        Store.SetForTests(false, "gems100", "noads");
        p.Run(restore);
        // Only a restore that includes "noads" clears the flags, and restoring "gems100" adds no
        // gems, which stay at 100.
        Assert.False(UnityAdsAndAdmob.isADSShow && UnityAdsAndAdmob.isNoADS);
        Assert.Equal(100, mGameData.CurrentGems);
    }

    /// <summary>
    /// Each row pairs the steps that reach a screen with that screen's video button: the H_BALL
    /// mode preview, and the success plane reached by launching a ball in level 1 and colliding
    /// with tiles 0 to 6 and the bottom wall.
    /// </summary>
    public static TheoryData<string[], string> VideoButtons => new TheoryData<string[], string>
    {
        { new[] { "click Canvas/UIMain/BottonPlane/BG1/H_BALL", "wait 1" }, "Canvas/UIH_Battle/PerviewPlane/ViedioPBall" },
        { new[] { Level1, "wait 1", Ok, "wait 1", "press 0 5", "release", "wait 1", Square + 0, Square + 1, Square + 2, Square + 3,
            Square + 4, Square + 5, Square + 6, "collide MapRoot/WallCollider/WallButtom", "wait 3" }, "Canvas/UISettlement/SuccessPlane/ViedioPBall" },
    };

    [Theory]
    [MemberData(nameof(VideoButtons))]
    public void EveryVideoButtonPaysOncePerClick(string[] reach, string button)
    {
        Play p = new Play();
        p.Run(reach);
        // A single click on either button raises currentPlusCount from 0 to 5.
        Assert.Equal(0, mGameData.currentPlusCount);
        p.Run("click " + button, "wait 1");
        Assert.Equal(5, mGameData.currentPlusCount);
    }

    [Fact]
    public void RewardVideoAnswersOneOnlyForAVideoItShowedItself()
    {
        new Play();
        UnityAdsAndAdmob ads = UnityAdsAndAdmob._ins;
        var states = new System.Collections.Generic.List<int>();
        int paid = 0, failed = 0;
        // The reward callback receives an int state, and the two reward requests are expected to
        // yield 1 then 0, while the three extra-video requests produce one payment and one failure
        // callback between them.
        ads.ShowRewardVedio(states.Add);
        Host.Step();
        ads.ShowExtraVedio(() => paid++, () => failed++, 20);
        ads.ShowRewardVedio(states.Add);
        ads.ShowExtraVedio(() => paid++, () => failed++, 20);
        ads.ShowExtraVedio(() => paid++, null, 20);
        Host.Step();
        Assert.Equal(new[] { 1, 0 }, states);
        Assert.Equal((1, 1), (paid, failed));
    }

    [Fact]
    public void FullScreenAdsNeverComeTwiceInARowAndStopWithRemoveAds()
    {
        new Play();
        UnityAdsAndAdmob ads = UnityAdsAndAdmob._ins;
        // The extra interstitial logs its second argument, the plain ShowInterstitial right after
        // it logs nothing, and ShowCommon after a Host.Step logs an interstitial video.
        string log = Play.Log(() => { ads.ShowExtraInterstitial(10, 6); UnityAdsAndAdmob.ShowInterstitial(); Host.Step(); UnityAdsAndAdmob.ShowCommon(); });
        // Log lines are split on newlines, with empty entries dropped and each line trimmed before
        // comparing.
        Assert.Equal(new[] { "Ads: interstitial 6", "Ads: interstitial video" }, log.Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
        // After NoADSSeting no interstitial of any kind is logged and the banner is not logged
        // twice in a row, yet the extra rewarded video still pays once.
        UnityAdsAndAdmob.NoADSSeting();
        int paid = 0;
        log = Play.Log(() =>
        {
            Host.Step();
            ads.ShowExtraInterstitial(10, 6); UnityAdsAndAdmob.ShowInterstitial(); UnityAdsAndAdmob.ShowCommon();
            UnityAdsAndAdmob.ShowBanner(); ads.ShowExtraBanner(0);
            ads.ShowExtraVedio(() => paid++, null, 20);
            Host.Step();
        });
        Assert.DoesNotContain("interstitial", log);
        Assert.DoesNotContain("Ads: banner banner", log);
        Assert.Equal(1, paid);
    }

    [Fact]
    public void ClearedRemoveAdsKeysReadAsNotOwned()
    {
        Play p = new Play();
        // Clearing player data after NoADSSeting and booting again sets both flags back to true,
        // so cleared keys count as not owned.
        UnityAdsAndAdmob.NoADSSeting();
        GameController._instance.dataManager.ClearPlayerData();
        p.Boot();
        Assert.True(UnityAdsAndAdmob.isADSShow && UnityAdsAndAdmob.isNoADS);
    }
}
