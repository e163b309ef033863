// Stand-ins for the project's Android Java plugins: com.UnityGoogleIapPlugin.Wrapper (Google
// billing; answers unpaid unless a test's own call switches it) and
// com.UnityComWirePlugin.UnityComWireWrapper (the wired joystick; PressKey plays a key press on
// the device).
using com.unity3d.player;

namespace com.UnityGoogleIapPlugin
{
    public class Wrapper
    {
        const string receiver = "InAppPurchasePluginReceive#";

        public enum Answer { Unpaid, Pays, Fails }

        /// <summary>How the billing service answers a purchase; only a test sets it.</summary>
        public static Answer answer = Answer.Unpaid;

        public Wrapper(bool debug, string key)
        {
            UnityPlayer.UnitySendMessage(receiver, string.IsNullOrEmpty(key) ? "OnInitIapFail" : "OnInitIapSuccess", string.Empty);
        }

        public void Purchase(string productId, bool consume, string payload)
        {
            switch (answer)
            {
                case Answer.Pays:
                    UnityPlayer.UnitySendMessage(receiver, "OnLaunchPurchaseSuccess", productId);
                    break;
                case Answer.Fails:
                    UnityPlayer.UnitySendMessage(receiver, "OnLaunchPurchaseFail", productId + "+billing unavailable");
                    break;
                default:
                    UnityPlayer.UnitySendMessage(receiver, "OnLaunchPurchaseCancel", productId);
                    break;
            }
        }
    }
}

namespace com.UnityComWirePlugin
{
    public class UnityComWireWrapper
    {
        static bool started;

        public static void init()
        {
            started = true;
        }

        /// <summary>A key press on the wired joystick, played by the example or a test.</summary>
        public static void PressKey(int keyCode)
        {
            if (started)
                UnityPlayer.UnitySendMessage("ComWirePlugin#", "onComWireOnKey", keyCode.ToString());
        }
    }
}
