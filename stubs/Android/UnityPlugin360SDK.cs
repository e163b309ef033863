// Stand-in for the 360 SDK's Java plugin com.Belvotro.sdk360.UnityPlugin360SDK (sign-in and
// payment). Its answers go to the receiver named at InitSDK through UnitySendMessage. Payment
// answers unpaid unless a test's own call sets pays; a paid order is recorded for the game-server
// stand-in to confirm.
using System.Collections.Generic;
using com.unity3d.player;

namespace com.Belvotro.sdk360
{
    public class UnityPlugin360SDK
    {
        /// <summary>Whether the payment UI's user pays; only a test sets it.</summary>
        public static bool pays;

        static readonly HashSet<string> paidOrders = new HashSet<string>();
        static int tokens;

        string receiver;
        public string userId, appName, appUserId, appUserName;

        public static bool IsPaid(string orderId)
        {
            lock (paidOrders)
                return paidOrders.Contains(orderId);
        }

        public bool InitSDK(string unityReceiver)
        {
            receiver = unityReceiver;
            return true;
        }

        public void doSdkLogin(bool landscape)
        {
            UnityPlayer.UnitySendMessage(receiver, "SetAccessToken", "token-" + ++tokens);
            UnityPlayer.UnitySendMessage(receiver, "SetAntiAddtionEnable", string.Empty);
        }

        public void SetID(string id)
        {
            userId = id;
        }

        public void InitPayment(string name, string id, string userName)
        {
            appName = name;
            appUserId = id;
            appUserName = userName;
        }

        public void SetupPayment(string orderId, string productId, string productName, string money, string callbackUrl, string ext)
        {
            if (pays)
            {
                lock (paidOrders)
                    paidOrders.Add(orderId);
            }
            UnityPlayer.UnitySendMessage(receiver, "OnPaymentFinished",
                "{\"error_code\":\"" + (pays ? "0" : "-1") + "\",\"error_msg\":\"" + (pays ? "paid" : "cancelled") + "\"}");
        }

        public void QuitSDK(bool confirm)
        {
            UnityPlayer.UnitySendMessage(receiver, "ExitGame", string.Empty);
        }

        public void DestroySDK()
        {
        }
    }
}
