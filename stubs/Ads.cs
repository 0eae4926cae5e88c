// Stand-ins of the ad networks (not rebuilt): they show no ad, they print and count what a
// player would have been shown.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        /// <summary>
        /// Whether a video is ready: the host sets it.
        /// </summary>
        public static bool ready = true;
        public static int shown;

        public static bool IsReady(string placementId) => ready;

        public static void Show(string placementId)
        {
            shown++;
            Console.WriteLine($"ad: {placementId}");
        }
    }
}

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();
    public int banners, interstitials;

    public void ShowBannerAtBottom()
    {
        banners++;
        Console.WriteLine("ad: banner at bottom");
    }

    public void ShowHeyzappadd()
    {
        interstitials++;
        Console.WriteLine("ad: interstitial");
    }
}
