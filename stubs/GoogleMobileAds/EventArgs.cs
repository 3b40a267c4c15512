// Stand-in for the Google Mobile Ads plugin's event arguments: a failed load's message, and a reward.
using System;

namespace GoogleMobileAds.Api
{
    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class Reward : EventArgs
    {
    }
}
