// Stand-in for the UniCloud analytics SDK (com.unalis.unicloud.unitysdk): the UniCloud component
// and the shared tracking contexts that UCStats hands out.
using UnityEngine;

namespace com.unalis.unicloud.unitysdk
{
    public class UniCloud : MonoBehaviour
    {
    }

    public class UCTrackContent
    {
        public class PurchaseCoin
        {
        }
    }

    public static class UCStats
    {
        public static readonly UCTrackContent TrackContent = new UCTrackContent();
        public static readonly UCTrackContent.PurchaseCoin PurchaseCoin = new UCTrackContent.PurchaseCoin();
    }
}
