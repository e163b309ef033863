// The start: plays Unity's part for the game's scripts. It runs them as an Android player,
// creates the project's classes as a first scene would, runs frames and prints what comes back.
using System;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Each frame advances the stub clock by 1/30 s, so Run(15) moves Time.time on by 15 × 1/30 =
    /// 0.5 s, the half second the spinner and glow printout reports.
    /// </summary>
    static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
            Host.Frame(1f / 30);
    }

    static void Main()
    {
        Console.WriteLine("GameSetting: version " + GameSetting.Version + ", game " + GameSetting.GameID
            + ", server " + GameSetting.URLServer + ", online " + GameSetting.IsOnline);
        Console.WriteLine("Login: " + GameSetting.LoginType + " through " + GameSetting.PlatformSdk
            + ", language " + GameSetting.Language + " -> " + GameSetting.LanguageTypeToString());
        // This frame runs Start on the running behaviours and delivers messages queued through
        // UnitySendMessage; in the stubs such messages only arrive on the next Host.Frame, never
        // during the call that queued them.
        Run(1);

        // Assignment replaces any earlier handler, and both are set before Initialize and Show so
        // that anything those calls report reaches them.
        ADPluginManager.OnADStarted = () => Console.WriteLine("Ad started");
        ADPluginManager.OnADWatchFinished = watched => Console.WriteLine("Ad watched to the end: " + watched);
        ADPluginManager.Initialize("player-1");
        foreach (string provider in GameSetting.ADProvider)
        {
            Console.WriteLine("Ad " + provider + ": can show " + ADPluginManager.CanShow(provider));
            ADPluginManager.Show(provider);
        }

        Console.WriteLine("UDID: " + ColdTool.UDID);
        // The handlers are added before the key press; the stubbed PressKey only queues a message
        // once its init has run, and the Run(1) after it delivers that message.
        HanderJoystickPlugin.onJoystickEnable += on => Console.WriteLine("Joystick enabled: " + on);
        HanderJoystickPlugin.onJoystickEvent += code => Console.WriteLine("Joystick key: " + code);
        com.UnityComWirePlugin.UnityComWireWrapper.PressKey(23);
        Run(1);

        string[] iapIds = IAPSettings.GetIapID();
        // Prices pair with ids by position, so more ids from GetIapID than prices makes the loop
        // throw IndexOutOfRangeException.
        int[] prices = { 30, 150 };
        for (int i = 0; i < iapIds.Length; i++)
            com.UnityGoogleIapPlugin.Wrapper.listing[iapIds[i]] = new[] { prices[i] + " " + IAPSettings.Currency, IAPSettings.GetIapName(iapIds[i]), "A pack of " + IAPSettings.GetIapName(iapIds[i]) };
        InAppPurchasePlugin.onProductsRequestDidReceiveResponse += products => Console.WriteLine("Products: "
            + string.Join("; ", Array.ConvertAll(products, p => p.identifier + " " + p.title + " " + p.price)));
        InAppPurchasePlugin.onCancelledTransaction += id => Console.WriteLine("Purchase cancelled: " + id);
        InAppPurchasePlugin.onCompletedTransaction += (id, n, receipt) => Console.WriteLine("Purchase completed: " + id);
        Run(1);
        Console.WriteLine("Can make payments: " + InAppPurchasePlugin.canMakePayments());
        InAppPurchasePlugin.requestProductData(iapIds);
        Run(1);
        // With the billing stub's default Unpaid answer, a listed product comes back as
        // OnLaunchPurchaseCancel on the next frame.
        InAppPurchasePlugin.purchaseProduct(iapIds[0]);
        Run(1);

        LeaFlet.Content.Parse(LitJson.JsonMapper.ToObject(
            "[{\"serverID\":1,\"bundleID\":11,\"chance\":50,\"duration\":3600,\"currency\":1,\"price\":30,\"occasion\":\"login\","
            + "\"condition\":[[\"diamond\",\"below\",100]]},"
            + "{\"serverID\":2,\"bundleID\":12,\"chance\":20,\"duration\":600,\"currency\":2,\"price\":90,\"occasion\":\"login\","
            + "\"condition\":[[\"diamond\",\"above\",500]]}]"));
        foreach (LeaFlet.Content offer in LeaFlet.Content.dic["login"])
        {
            // TrueForAll is true for an empty condition list, so an offer without conditions
            // prints offered.
            bool met = offer.listCondition.TrueForAll(c => c.CheckUseKey(80));
            Console.WriteLine("Offer " + offer.serverID + " for a player with 80 diamonds: " + (met ? "offered" : "not offered"));
        }

        GameObject panel = new GameObject("Panel");
        UICheckbox checkbox = panel.AddComponent<UICheckbox>();
        UIWidget[] widgets = { Widget(panel, "Icon", 1), Widget(panel, "Label", 2) };
        panel.AddComponent<UIChangeWidgetDepth>();
        UIWidgetGroup group = UIWidgetGroup.Get(panel);
        // The checkbox starts unchecked, and the stub calls onStateChange only on a change, so
        // this first set fires any attached handler; setting true again would not.
        checkbox.isChecked = true;
        group.SetColor(new Color(1f, 0.5f, 0.5f));
        foreach (UIWidget widget in widgets)
            Console.WriteLine("Checked widget " + widget.name + ": depth " + widget.depth + ", colour " + widget.color);

        GameObject spinner = new GameObject("Spinner");
        spinner.AddComponent<SpinAndMouse>();
        Material glow = new Material { name = "Glow" };
        glow.SetColor("_TintColor", new Color(1f, 1f, 1f, 1f));
        GameObject effect = new GameObject("Effect");
        effect.SetActive(false);
        effect.AddComponent<Renderer>().sharedMaterials = new[] { glow };
        TweenMaterialAlpha tween = effect.AddComponent<TweenMaterialAlpha>();
        tween.from = 1f;
        tween.to = 0f;
        tween.isStartPlay = true;
        effect.SetActive(true);
        Run(15);
        Console.WriteLine("After half a second: spinner rotation " + spinner.transform.rotation
            + ", glow alpha " + glow.GetColor("_TintColor").a.ToString("0.00"));

        // A second Start does nothing; the server answers on a background thread, so replies come
        // in while the loop below runs frames.
        GameServer.Start(GameSetting.URLServer);
        PlatformSDKProvider sdk = PlatformSDKProvider.CurrentSDK;
        bool answered = false;
        sdk.Login(token => Console.WriteLine("Logged in to " + sdk.GetType().Name + " with " + token));
        sdk.PurchaseInit(
            (name, n, receipt) => { answered = true; Console.WriteLine("Paid: " + name + " " + receipt); },
            (name, why) => { answered = true; Console.WriteLine("Payment failed: " + name + ", " + why); },
            name => { answered = true; Console.WriteLine("Payment cancelled: " + name); });
        sdk.Purchase(new PlatformSDKProvider.PruductInfomation { MemberToken = "member-1", Id = 1, Name = IAPSettings.GetIapName("gem_100"), Price = 30 });
        // Waits at most 300 frames, which is 10 s of game time (300 × 1/30) and at least 3 s of
        // wall time. The loop ends early once any payment callback sets answered.
        for (int i = 0; i < 300 && !answered; i++)
        {
            Run(1);
            System.Threading.Thread.Sleep(10);
        }
    }

    /// <summary>
    /// Makes a child object under parent holding one UIWidget at the given depth. The widget is
    /// returned so its depth and colour can be read back after the panel's components act on it.
    /// </summary>
    static UIWidget Widget(GameObject parent, string name, int depth)
    {
        UIWidget widget = new GameObject(name).AddComponent<UIWidget>();
        widget.transform.parent = parent.transform;
        widget.depth = depth;
        return widget;
    }
}
