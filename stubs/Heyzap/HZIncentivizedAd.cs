// Stand-in for the Heyzap ad SDK's rewarded ads. There is no network: after Fetch a blank ad is
// ready, and Show tells the listener "show", then "hide" a frame later, when the blank ad closes.
using UnityEngine;

namespace Heyzap
{
    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        /// <summary>Whether Fetch is served an ad; a test turns it off to reach the load timeout.</summary>
        public static bool fill = true;

        static bool ready;
        static AdDisplayListener listener;

        public static void Fetch() => ready = fill;

        public static bool IsAvailable() => ready;

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

        public static void Show()
        {
            ready = false;
            listener?.Invoke("show", "");
            new GameObject("Blank ad").AddComponent<BlankAd>();
        }

        class BlankAd : MonoBehaviour
        {
            void Update()
            {
                listener?.Invoke("hide", "");
                Destroy(gameObject);
            }
        }
    }
}
