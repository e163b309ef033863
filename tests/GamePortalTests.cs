using com.unalis.unicloud.unitysdk;
using Xunit;

public class GamePortalTests
{
    [Fact]
    public void GamePortalHandsOnTheSharedTrackingContexts()
    {
        Assert.Same(UCStats.TrackContent, GamePortal.constantTrackingContent);
        Assert.Same(UCStats.PurchaseCoin, GamePortal.constantPC);
    }
}
