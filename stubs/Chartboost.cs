// Stand-in for the Chartboost ad service, which is not rebuilt: its more-games page only says that
// it would show.
using UnityEngine;

namespace ChartboostSDK
{
    public class CBLocation
    {
        public static readonly CBLocation Default = new CBLocation();
    }

    public static class Chartboost
    {
        public static void cacheMoreApps(CBLocation location) { }
        public static void showMoreApps(CBLocation location) => Debug.Log("Chartboost: the more-games page would show here");
    }
}
