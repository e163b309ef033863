/*
 * Drives the store, joystick and device-id plugins through Wrapper and UnityComWireWrapper. The
 * static constructor stocks the store listing, Wrapper.answer picks how the next purchase ends,
 * and Host.Frame runs the frame in which a plugin's answer arrives as an event. Tests that add
 * handlers to the static plugin events remove them in finally and put back any static setting they
 * changed, so the next test starts from the same state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using com.UnityComWirePlugin;
using com.UnityGoogleIapPlugin;
using UnityEngine;
using Xunit;

public class AndroidPluginTests
{
    /// <summary>
    /// Runs before any test here. Each listing entry holds price, title and description in that
    /// order, which is the order that the product-data test reads back as "gem_100|NT$30|100 Gems|A
    /// pouch of gems".
    /// </summary>
    static AndroidPluginTests()
    {
        Wrapper.listing["gem_100"] = new[] { "NT$30", "100 Gems", "A pouch of gems" };
        Wrapper.listing["gem_500"] = new[] { "NT$150", "500 Gems", "A chest of gems" };
    }

    [Fact]
    public void IAPSettingsReadTheShippedAsset()
    {
        Assert.True(IAPSettings.isGoogle);
        Assert.False(IAPSettings.isApple || IAPSettings.isUCUBE || IAPSettings.isPlatformSdk);
        Assert.Equal("googleplay", IAPSettings.Provide);
        Assert.Equal("500 Gems", IAPSettings.GetIapName("gem_500"));
        // An id missing from the settings gives an empty string, not null.
        Assert.Equal(string.Empty, IAPSettings.GetIapName("gem_999"));
        Assert.StartsWith("MII", IAPSettings.GoogleKey);
        Assert.Equal("TWD", IAPSettings.Currency);
    }

    [Fact]
    public void PurchaseOnThePlayerFollowsTheBillingAnswer()
    {
        // Runs frames until billing reports it can take payments; RunUntil fails the test if that
        // hasn't happened after 1000 frames.
        Frames.RunUntil(InAppPurchasePlugin.canMakePayments);
        List<string> events = new List<string>();
        InAppPurchasePlugin.EventType_String cancelled = id => events.Add("cancelled " + id);
        InAppPurchasePlugin.EventType_String_Int_String completed = (id, n, receipt) => events.Add("completed " + id + " " + n + " " + receipt);
        InAppPurchasePlugin.EventType_String_String failed = (id, reason) => events.Add("failed " + id + " " + reason);
        InAppPurchasePlugin.onCancelledTransaction += cancelled;
        InAppPurchasePlugin.onCompletedTransaction += completed;
        InAppPurchasePlugin.onFailedTransaction += failed;
        InAppPurchasePlugin.setInAppPurchaseAutoUpdate(true);
        try
        {
            // Under the default answer, which the finally block restores, the purchase ends as
            // cancelled after one frame, and nothing is marked purchased.
            InAppPurchasePlugin.purchaseProduct("gem_100");
            Host.Frame(0.1f);
            Assert.Equal(new[] { "cancelled gem_100" }, events);
            Assert.False(InAppPurchasePlugin.isProductPurchased("gem_100"));

            Wrapper.answer = Wrapper.Answer.Pays;
            InAppPurchasePlugin.purchaseProduct("gem_100");
            Host.Frame(0.1f);
            // The cancel from the first purchase is at index 0. The completed event carries the
            // id, a count of 1, and a receipt that here equals the id.
            Assert.Equal("completed gem_100 1 gem_100", events[1]);
            Assert.True(InAppPurchasePlugin.isProductPurchased("gem_100"));

            Wrapper.answer = Wrapper.Answer.Fails;
            InAppPurchasePlugin.purchaseProduct("gem_500");
            Host.Frame(0.1f);
            // A failed purchase passes its reason text through unchanged.
            Assert.Equal("failed gem_500 billing unavailable", events[2]);
        }
        finally
        {
            Wrapper.answer = Wrapper.Answer.Unpaid;
            InAppPurchasePlugin.setInAppPurchaseAutoUpdate(false);
            InAppPurchasePlugin.onCancelledTransaction -= cancelled;
            InAppPurchasePlugin.onCompletedTransaction -= completed;
            InAppPurchasePlugin.onFailedTransaction -= failed;
        }
    }

    [Fact]
    public void ProductDataAndRestoreOnThePlayerComeBackFromTheStore()
    {
        List<string> events = new List<string>();
        InAppPurchasePlugin.EventType_ProductDataArray received = products =>
            events.AddRange(products.Select(p => p.identifier + "|" + p.price + "|" + p.title + "|" + p.description));
        InAppPurchasePlugin.EventTypeNullArgs restored = () => events.Add("restored");
        InAppPurchasePlugin.onProductsRequestDidReceiveResponse += received;
        InAppPurchasePlugin.onRestoreCompletedTransactionsFinished += restored;
        try
        {
            // Only gem_100 comes back because gem_999 has no listing. No event fires and
            // isInAppPurchaseUpdated stays false until a frame runs.
            InAppPurchasePlugin.requestProductData(new[] { "gem_100", "gem_999" });
            InAppPurchasePlugin.restoreCompletedTransactions();
            Assert.False(InAppPurchasePlugin.isInAppPurchaseUpdated);
            Host.Frame(0.1f);
            Assert.Equal(new[] { "gem_100|NT$30|100 Gems|A pouch of gems", "restored" }, events);
            Assert.True(InAppPurchasePlugin.isInAppPurchaseUpdated);
        }
        finally
        {
            InAppPurchasePlugin.onProductsRequestDidReceiveResponse -= received;
            InAppPurchasePlugin.onRestoreCompletedTransactionsFinished -= restored;
        }
    }

    [Fact]
    public void EditorPathAnswersWithoutBilling()
    {
        InAppPurchasePlugin.canMakePayments();
        Application.isEditor = true;
        List<string> events = new List<string>();
        InAppPurchasePlugin.EventType_ProductDataArray received = products => events.Add("products " + products.Length);
        InAppPurchasePlugin.EventType_String cancelled = id => events.Add("cancelled " + id);
        InAppPurchasePlugin.EventTypeNullArgs restored = () => events.Add("restored");
        InAppPurchasePlugin.onProductsRequestDidReceiveResponse += received;
        InAppPurchasePlugin.onCancelledTransaction += cancelled;
        InAppPurchasePlugin.onRestoreCompletedTransactionsFinished += restored;
        try
        {
            // In the editor every call answers synchronously without a frame: the product request
            // gives an empty array, the purchase is cancelled, and the restore finishes.
            Assert.False(InAppPurchasePlugin.canMakePayments());
            InAppPurchasePlugin.requestProductData(new[] { "gem_100" });
            InAppPurchasePlugin.purchaseProduct("gem_100");
            InAppPurchasePlugin.restoreCompletedTransactions();
            Assert.Equal(new[] { "products 0", "cancelled gem_100", "restored" }, events);
            Assert.True(InAppPurchasePlugin.isInAppPurchaseUpdated);
        }
        finally
        {
            // isEditor is static, so it must be reset here, or the later tests would take the
            // editor path.
            Application.isEditor = false;
            InAppPurchasePlugin.onProductsRequestDidReceiveResponse -= received;
            InAppPurchasePlugin.onCancelledTransaction -= cancelled;
            InAppPurchasePlugin.onRestoreCompletedTransactionsFinished -= restored;
        }
    }

    [Fact]
    public void JoystickKeyPressRaisesItsEvents()
    {
        List<string> events = new List<string>();
        HanderJoystickPlugin.EventType_Bool enable = on => events.Add("enable " + on);
        HanderJoystickPlugin.EventType_Int key = code => events.Add("key " + code);
        HanderJoystickPlugin.onJoystickEnable += enable;
        HanderJoystickPlugin.onJoystickEvent += key;
        try
        {
            // One press gives two events after a frame: the joystick-enabled flag first, then the
            // key code.
            UnityComWireWrapper.PressKey(23);
            Host.Frame(0.1f);
            Assert.Equal(new[] { "enable True", "key 23" }, events);
        }
        finally
        {
            HanderJoystickPlugin.onJoystickEnable -= enable;
            HanderJoystickPlugin.onJoystickEvent -= key;
        }
    }

    [Fact]
    public void UDIDIsTheDeviceId()
    {
        // The id must be 16 lowercase hex digits and stay the same from one read to the next.
        Assert.Matches(new Regex("^[0-9a-f]{16}$"), ColdTool.UDID);
        Assert.Equal(ColdTool.UDID, ColdTool.UDID);
    }
}
