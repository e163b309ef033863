// Stand-ins for the project's Android Java plugins: com.UnityGoogleIapPlugin.Wrapper (Google
// billing: answers from the store's listing, which the example and the tests fill; purchases
// answer unpaid unless a test's own call switches it) and
// com.UnityComWirePlugin.UnityComWireWrapper (the wired joystick; PressKey plays a key press on
// the device).
using System.Collections.Generic;
using System.Linq;
using com.unity3d.player;

namespace com.UnityGoogleIapPlugin
{
    public class Wrapper
    {
        const string receiver = "InAppPurchasePluginReceive#";

        public enum Answer { Unpaid, Pays, Fails }

        /// <summary>How the billing service answers a purchase; only a test sets it.</summary>
        public static Answer answer = Answer.Unpaid;

        /// <summary>The products set up in the store: id to price, title and description.</summary>
        public static readonly Dictionary<string, string[]> listing = new Dictionary<string, string[]>();

        readonly bool initialized;

        public Wrapper(bool debug, string key)
        {
            initialized = !string.IsNullOrEmpty(key);
            UnityPlayer.UnitySendMessage(receiver, initialized ? "OnInitIapSuccess" : "OnInitIapFail", string.Empty);
        }

        /// <summary>Answers the listed products among the ids asked for ('\uFFFF' between ids).</summary>
        public void RequestProductData(string productIds)
        {
            IEnumerable<string> products = productIds.Split('\uFFFF').Where(listing.ContainsKey)
                .Select(id => string.Join("\uFFFE", new[] { id }.Concat(listing[id])));
            UnityPlayer.UnitySendMessage(receiver, "OnProductsRequestDidReceiveResponse", string.Join("\uFFFF", products));
        }

        /// <summary>Every purchase is consumed, so nothing owned is handed back.</summary>
        public void RestoreCompletedTransactions()
        {
            if (initialized)
                UnityPlayer.UnitySendMessage(receiver, "OnRestoreCompletedTransactionsFinished", string.Empty);
            else
                UnityPlayer.UnitySendMessage(receiver, "OnFailedToRestoreCompletedTransactions", "billing unavailable");
        }

        public void Purchase(string productId, bool consume, string payload)
        {
            if (!listing.ContainsKey(productId))
            {
                UnityPlayer.UnitySendMessage(receiver, "OnLaunchPurchaseFail", productId + "+item unavailable");
                return;
            }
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
