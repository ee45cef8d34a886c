// Stand-in for the mobile ads plug-in's types that the ad interfaces name. There is no ad service here.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest { }

    public class AdSize { }

    public class AdFailedToLoadEventArgs : EventArgs { }

    public class CustomNativeEventArgs : EventArgs { }
}
