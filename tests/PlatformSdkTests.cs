/*
 * Exercises the platform SDK wrapper against a local game server that the static constructor
 * starts once for the class. Purchase tests log in through a shared helper. That helper registers
 * success, failure and cancel callbacks that all write into one events list, and the tests then
 * pump frames until an outcome or alert appears. Timer tests seed saved preferences before adding
 * a new SDK360, then step simulated time to check the saved count, the carry-over window and the
 * anti-addiction alerts. Alerts records the messages the SDK sends to the object it sits on.
 */
using System;
using System.Collections.Generic;
using com.Belvotro.sdk360;
using UnityEngine;
using Xunit;

/// <summary>The caller's component on the SDK's object, where the kit sends its alerts.</summary>
public class Alerts : MonoBehaviour
{
    /// <summary>
    /// Alert names in arrival order; tests wait on its count to learn that an alert has fired.
    /// </summary>
    public List<string> received = new List<string>();

    /// <summary>
    /// Private and found only by name through messaging, so the method name must match the message
    /// the SDK sends.
    /// </summary>
    void AlertPurchaseRequest()
    {
        received.Add("purchase request");
    }

    void AlertAntiAddition()
    {
        received.Add("anti-addiction");
    }
}

public class PlatformSdkTests
{
    /// <summary>
    /// Shared product whose name appears in every outcome string the tests compare.
    /// </summary>
    static readonly PlatformSDKProvider.PruductInfomation gems = new PlatformSDKProvider.PruductInfomation { MemberToken = "member-1", Id = 1, Name = "100 Gems", Price = 30 };
    /// <summary>
    /// xUnit creates a new class instance for each fact, so every test starts with an empty list.
    /// </summary>
    readonly List<string> events = new List<string>();

    /// <summary>
    /// A static constructor runs once before the class is first used, so every test talks to the
    /// same server at the configured URL.
    /// </summary>
    static PlatformSdkTests()
    {
        GameServer.Start(GameSetting.URLServer);
    }

    PlatformSDKProvider LoggedIn()
    {
        return LoggedIn(out _);
    }

    /// <summary>
    /// Each callback formats its arguments into one string; for example, a success for this product
    /// becomes "success 100 Gems &lt;receipt&gt;".
    /// </summary>
    PlatformSDKProvider LoggedIn(out string token)
    {
        PlatformSDKProvider sdk = PlatformSDKProvider.CurrentSDK;
        string received = null;
        sdk.Login(t => received = t);
        // Login answers through its callback, so the loop waits on the captured value rather than
        // on Login returning.
        Frames.RunUntil(() => received != null);
        token = received;
        sdk.PurchaseInit((name, n, receipt) => events.Add("success " + name + " " + receipt), (name, why) => events.Add("fail " + name + " " + why), name => events.Add("cancel " + name));
        return sdk;
    }

    [Fact]
    public void CurrentSdkIsSDK360AndLoginHandsOnTheToken()
    {
        PlatformSDKProvider sdk = LoggedIn(out string token);
        // The provider singleton is the SDK360 instance and lives on the shared container object,
        // which is why Alerts components are added there.
        Assert.Same(SDK360.Instance, sdk);
        Assert.Same(PlatformSDKProvider.goContainObject, sdk.gameObject);
        Assert.Equal(token, SDK360.Instance.m_strAccessToken);
        // The same token handed to the callback is kept on the SDK as its access token.
        Assert.StartsWith("token-", token);
        Assert.True(SDK360.Instance.bEnableAntiAddition);

        // SetUserID writes the ID to PlayerPrefs under User360ID and also keeps it in memory.
        SDK360.Instance.SetUserID("user-7");
        Assert.Equal("user-7", PlayerPrefs.GetString("User360ID"));
        Assert.Equal("user-7", SDK360.Instance.m_strUserID);
    }

    [Fact]
    public void UnpaidPurchaseIsCancelled()
    {
        // With the pays flag at its default, the purchase ends in the cancel callback and in
        // nothing else.
        LoggedIn().Purchase(gems);
        Frames.RunUntil(() => events.Count > 0);
        Assert.Equal(new[] { "cancel 100 Gems" }, events);
    }

    [Fact]
    public void PaidPurchaseIsConfirmedByTheServer()
    {
        PlatformSDKProvider sdk = LoggedIn();
        // Static switch that makes the plugin report a payment; the finally resets it so that
        // later tests see the default again.
        UnityPlugin360SDK.pays = true;
        try
        {
            sdk.Purchase(gems);
            Frames.RunUntil(() => events.Count > 0);
        }
        finally
        {
            UnityPlugin360SDK.pays = false;
        }
        // The receipt is checked only for an iap_id of the form order- followed by digits.
        Assert.Matches("^success 100 Gems .*\"iap_id\":\"order-[0-9]+\"", events[0]);
    }

    [Fact]
    public void PurchaseFailsOnARefusedOrder()
    {
        PlatformSDKProvider sdk = LoggedIn();
        // A product with only a name, with no member token, id or price; the order step fails and
        // the fail callback carries the reason.
        sdk.Purchase(new PlatformSDKProvider.PruductInfomation { Name = "No Token" });
        Frames.RunUntil(() => events.Count > 0);
        Assert.Equal("fail No Token ReceivePaymentOrder Failed", events[0]);
    }

    [Fact]
    public void UnconfirmedPaymentIsCheckedAgainThenTheCallerIsAskedToRetry()
    {
        PlatformSDKProvider sdk = LoggedIn();
        // Added to the SDK's own object so that it receives the SDK's alerts, and destroyed in
        // finally so that the shared object is left as it was found.
        Alerts alerts = PlatformSDKProvider.goContainObject.AddComponent<Alerts>();
        try
        {
            sdk.Purchase(gems);
            Frames.RunUntil(() => events.Count > 0);
            // Resending after the cancel ends in an alert rather than a callback, so events still
            // holds only the cancel.
            sdk.ResendPurchase(gems);
            Frames.RunUntil(() => alerts.received.Count > 0);
            Assert.Equal(new[] { "cancel 100 Gems" }, events);

            // Retry with 0 raises a second alert; retry with 1 ends in the fail callback with the
            // server error.
            alerts.gameObject.SendMessage("OnClickRetry", 0);
            Frames.RunUntil(() => alerts.received.Count > 1);
            alerts.gameObject.SendMessage("OnClickRetry", 1);
            Assert.Equal(new[] { "cancel 100 Gems", "fail 100 Gems IAP Error : Server no Response" }, events);
        }
        finally
        {
            UnityEngine.Object.Destroy(alerts);
        }
    }

    [Fact]
    public void QuitEndsTheGameAndSavesThePlayTime()
    {
        PlatformSDKProvider sdk = LoggedIn();
        SDK360.Instance.m_nAntiTimeCount = 12345;
        // Quit asks the host to quit and stores the count as a string under Anti360AddtionCount;
        // one frame lets the quit take effect.
        sdk.Quit();
        Host.Frame(0.1f);
        Assert.True(Host.quit);
        // The quit flag is static, so it is cleared for later tests.
        Host.quit = false;
        Assert.Equal("12345", PlayerPrefs.GetString("Anti360AddtionCount"));
    }

    /// <summary>
    /// The prefs are written before the component is added because the new SDK360 reads them as it
    /// starts, which the 0.1-second frame triggers; the save time is stored as a decimal string of
    /// ticks.
    /// </summary>
    static SDK360 Timer(TimeSpan sinceSave, long count, out Alerts alerts)
    {
        PlayerPrefs.SetString("Anti360Addtion", (DateTime.Now - sinceSave).Ticks.ToString());
        PlayerPrefs.SetString("Anti360AddtionCount", count.ToString());
        GameObject go = new GameObject("timer");
        alerts = go.AddComponent<Alerts>();
        SDK360 timer = go.AddComponent<SDK360>();
        Host.Frame(0.1f);
        return timer;
    }

    [Fact]
    public void PlayTimeCarriesOverOnlyWithinFiveHours()
    {
        // Saved 4 hours ago keeps the count of 5000, while saved 6 hours ago resets it to 0, so
        // the cutoff lies between the two.
        SDK360 recent = Timer(TimeSpan.FromHours(4), 5000, out _);
        SDK360 old = Timer(TimeSpan.FromHours(6), 5000, out _);
        Assert.Equal(5000, recent.m_nAntiTimeCount);
        Assert.Equal(0, old.m_nAntiTimeCount);
        UnityEngine.Object.Destroy(recent.gameObject);
        UnityEngine.Object.Destroy(old.gameObject);
    }

    [Fact]
    public void EnabledTimerCountsPlayAlertsAndSavesOnLosingFocus()
    {
        SDK360 timer = Timer(TimeSpan.FromHours(1), 0, out Alerts alerts);
        try
        {
            // Enabling starts counting; half a second adds 500, so the count is in milliseconds.
            timer.SetAntiAddtionEnable(string.Empty);
            Host.Frame(0.5f);
            Assert.Equal(500, timer.m_nAntiTimeCount);
            for (int i = 0; i < 60; i++)
                Host.Frame(1f / 60);
            // Sixty 1/60 steps should add 1000, and the range allows one unit lost to float
            // rounding.
            Assert.InRange(timer.m_nAntiTimeCount, 1499, 1500);

            // Just past the first threshold, with the alert timer forced below zero: no alert
            // comes by 1701 seconds and one arrives by 1901.
            timer.m_nAntiTimeCount = SDK360.nAlertTime1 + 1;
            timer.m_fAlertTime = -1;
            Host.Frame(1f);
            Host.Frame(1700f);
            Assert.Empty(alerts.received);
            Host.Frame(200f);
            Assert.Equal(new[] { "anti-addiction" }, alerts.received);

            // Past the second threshold, with the alert timer reset, the next alert comes between
            // 800 and 1000 seconds.
            timer.m_nAntiTimeCount = SDK360.nAlertTime2 + 1;
            timer.ResetAlertTime();
            Host.Frame(800f);
            Assert.Single(alerts.received);
            Host.Frame(200f);
            Assert.Equal(2, alerts.received.Count);

            // Losing focus writes the current count to prefs.
            Host.Focus(false);
            Assert.Equal(timer.m_nAntiTimeCount.ToString(), PlayerPrefs.GetString("Anti360AddtionCount"));
        }
        finally
        {
            UnityEngine.Object.Destroy(timer.gameObject);
        }
    }
}
