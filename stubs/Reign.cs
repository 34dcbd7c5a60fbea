// Stand-ins for the Reign plug-in's services: ads (an ad service: not rebuilt, it shows nothing),
// in-app purchases (a store that answers unpaid), the screenshot (a renderer: a blank image) and
// the platform's share sheet (it prints what it would share).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Reign
{
    public enum AdAPIs { Banner, AdMob }
    public enum AdGravity { BottomCenter }
    public enum AdEvents { ClickedOpened, ClosedClosed }
    public enum iOS_AdMob_AdSize { SmartBanner }
    public enum Android_AdMob_AdSize { Banner }
    public enum Android_AmazonAds_AdSize { Banner_320x50 }
    public delegate void AdEventCallbackMethod(AdEvents adEvent, string eventMessage);

    public class AdDesc
    {
        public bool Testing, Visible, UseClassicGUI, GUIOverrideEnabled;
        public AdEventCallbackMethod EventCallback;
        public int UnityUI_SortIndex;
        public float Editor_AdScale;
        public AdAPIs Editor_AdAPI, iOS_AdAPI, Android_AdAPI;
        public AdGravity Editor_AdGravity, Editor_MillennialMediaAdvertising_AdGravity, iOS_iAd_AdGravity, iOS_AdMob_AdGravity, Android_AdMob_AdGravity, Android_AmazonAds_AdGravity;
        public string Editor_MillennialMediaAdvertising_APID, iOS_AdMob_UnitID, Android_AdMob_UnitID, Android_AmazonAds_ApplicationKey;
        public iOS_AdMob_AdSize iOS_AdMob_AdSize;
        public Android_AdMob_AdSize Android_AdMob_AdSize;
        public Android_AmazonAds_AdSize Android_AmazonAds_AdSize;
    }

    public class Ad
    {
        public bool Visible;
    }

    public static class AdManager
    {
        public static Ad CreateAd(AdDesc desc, Action<bool> createdCallback)
        {
            Ad ad = new Ad { Visible = desc.Visible };
            createdCallback(true);
            return ad;
        }
    }

    // The store lists the one product that the game sells and has sold nothing: only a test's own
    // call to Own marks a product bought.
    public class InAppPurchaseManager
    {
        public static InAppPurchaseManager MainInAppAPI = new InAppPurchaseManager();
        readonly string[] products = { "noads" };
        readonly List<string> owned = new List<string>();

        public void Own(string inAppID) => owned.Add(inAppID);
        public int GetAppIndexForAppID(string inAppID) => Array.IndexOf(products, inAppID);

        public void Buy(string inAppID, Action<string, string, bool> purchasedCallback)
        {
            bool paid = owned.Contains(inAppID);
            purchasedCallback(inAppID, paid ? "receipt:" + inAppID : null, paid);
        }

        public void Restore(Action<string, bool> restoreCallback)
        {
            foreach (string inAppID in owned)
                restoreCallback(inAppID, true);
        }
    }

    public static class ReignServices
    {
        public static void CaptureScreenShot(Action<byte[]> dataCallback) => dataCallback(new byte[Screen.width * Screen.height * 4]);
    }

    public static class SocialManager
    {
        public static void Share(byte[] data, string title, string text) =>
            Debug.Log("Share: " + title + " | " + text + " | image of " + data.Length + " bytes");
    }
}
