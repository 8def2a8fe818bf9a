// Stand-in for the rewarded-ad service: showing an ad prints a line and reports it watched at once.
using System;

namespace Ads
{
    /// <summary>
    /// The rewarded-ad service as the game calls it.
    /// </summary>
    public static class RewardedAd
    {
        /// <summary>
        /// Shows a rewarded ad and calls onFinished with whether it was watched to the end.
        /// </summary>
        public static void Show(Action<bool> onFinished)
        {
            Console.WriteLine("[ad] rewarded ad shown");
            onFinished(true);
        }
    }
}
