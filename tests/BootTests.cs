using Xunit;

public class BootTests
{
    [Fact]
    public void NewPlayerMenuShowsGemsAndStars()
    {
        string screen = new Play().Run("show Canvas/UIMain");
        Assert.Contains("Canvas/UIMain/TopPlane/BG/Used/Text: 100", screen);
        Assert.Contains("Canvas/UIMain/TopPlane/BG/TotalStar/Text: 0", screen);
        Assert.Contains("BottonPlane/BG1/Shop/Text: Shop", screen);
    }
}
