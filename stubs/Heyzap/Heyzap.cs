// Stand-in for the Heyzap ads SDK: no ad network, just what a watched ad does. A fetched rewarded
// video is available; Show tells the listener "show", then "hide" once the video has played.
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
            Console.WriteLine("[ads] rewarded video watched");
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
