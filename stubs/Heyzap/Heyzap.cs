// Stand-in for the Heyzap ads SDK: no ad network, just what a watched ad does. A fetched rewarded
// video is available; Show tells the listener "show", then, once the video has played, whether it
// was watched to the end, and "hide".
// Interstitials print their placement.
using System;
using UnityEngine;

namespace Heyzap
{
    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        /// <summary>
        /// A test's switch: while it is set, fetches find no ad.
        /// </summary>
        public static bool noFill;

        /// <summary>
        /// A test's switch: while it is set, the viewer closes the video before its end.
        /// </summary>
        public static bool closedEarly;

        /// <summary>
        /// How long a rewarded video plays, in seconds of real time.
        /// </summary>
        public const float videoLength = 5f;

        static bool available;
        static AdDisplayListener listener;

        public static void Fetch() => available = !noFill;

        public static bool IsAvailable() => available;

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

        public static void Show()
        {
            if (!available)
                return;
            available = false;
            Console.WriteLine("[ads] rewarded video playing");
            listener?.Invoke("show", "");
            var video = new GameObject("[Heyzap]");
            UnityEngine.Object.DontDestroyOnLoad(video);
            video.AddComponent<VideoPlayer>();
        }

        internal static void Hide()
        {
            Console.WriteLine(closedEarly ? "[ads] rewarded video closed" : "[ads] rewarded video watched");
            listener?.Invoke(closedEarly ? "incentivized_result_incomplete" : "incentivized_result_complete", "");
            listener?.Invoke("hide", "");
        }
    }

    internal class VideoPlayer : MonoBehaviour
    {
        float played;

        void Update()
        {
            played += Time.unscaledDeltaTime;
            if (played < HZIncentivizedAd.videoLength)
                return;
            Destroy(gameObject);
            HZIncentivizedAd.Hide();
        }
    }

    public static class HZInterstitialAd
    {
        public static void Show(string tag) => Console.WriteLine("[ads] interstitial: " + tag);
    }
}
