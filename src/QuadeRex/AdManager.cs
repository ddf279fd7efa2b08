/*
 * Shows interstitial video ads through the AdColony SDK, holding at most one loaded ad per zone
 * slot. Start configures the SDK once with the zone list and sizes the _ads slots to match. When
 * configuration completes, an ad is requested for each zone, and OnInterstitialReady stores each
 * arriving ad in the slot of its zone. OnExpiring, or showing an ad, empties the slot and requests
 * a replacement. Other code shows an ad by invoking the static ShowAd or ShowBustOutAd delegates,
 * which map to the zones picked by AdBreakZoneIndex and BustOutZoneIndex.
 */
using System;
using AdColony;
using UnityEngine;
using Object = System.Object;

namespace QuadeRex
{
    public class AdManager : MonoBehaviour
    {
        public static Action ShowAdBreak;
        public static Action ShowBustOutAd;
        public static Action ShowAd;
        public static Action<string> ShowAdByZoneID;

        /// <summary>
        /// Zone IDs in slot order; a position in this array is the index used by _ads,
        /// AdBreakZoneIndex, BustOutZoneIndex and ShowAdByIndex.
        /// </summary>
        [SerializeField] private String[] ZoneIDs;
        [SerializeField] private int AdBreakZoneIndex = 0;
        [SerializeField] private int BustOutZoneIndex = 1;
        [SerializeField] String AppID;

        static bool Initialized;
        static AdColony.InterstitialAd[] _ads;

        void Start()
        {
            // Runs once per session, so a later Start neither registers the handlers again nor
            // reconfigures.
            if (!Initialized)
            {
                Initialized = true;
                AppOptions appOptions = new AppOptions();
                appOptions.AdOrientation = AdOrientationType.AdColonyOrientationAll;

                Ads.OnConfigurationCompleted += OnConfigurationCompleted;
                Ads.OnRequestInterstitial += OnInterstitialReady;
                Ads.OnExpiring += OnExpiring;

                Ads.Configure(AppID, appOptions, ZoneIDs);
                _ads = new InterstitialAd[ZoneIDs.Length];
            }
        }

        /// <summary>
        /// Static, so while the flag is set only the first AdManager to be enabled attaches its
        /// show handlers.
        /// </summary>
        static bool Listening;

        void OnEnable()
        {
            if (!Listening)
            {
                Listening = true;
                // Invoking ShowAd, not ShowAdBreak, is what shows the ad-break zone.
                ShowAd += OnShowAdBreak;
                ShowBustOutAd += OnShowBustOutAd;
            }
        }

        void OnDisable()
        {
            if (Listening)
            {
                Listening = false;
                ShowAd -= OnShowAdBreak;
                ShowBustOutAd -= OnShowBustOutAd;
            }
        }

        void OnConfigurationCompleted(System.Collections.Generic.List<Zone> obj)
        {
            for (int index = 0; index < ZoneIDs.Length && index < _ads.Length; index++)
            {
                Zone zone = Ads.GetZone(ZoneIDs[index]);
                Debug.Log("OnConfigurationCompleted ::" + zone.Identifier);
                Ads.RequestInterstitialAd(zone.Identifier, null);
            }
        }

        void OnInterstitialReady(AdColony.InterstitialAd ad)
        {
            for (int index = 0; index < ZoneIDs.Length && index < _ads.Length; index++)
            {
                // Every slot whose zone ID matches receives the ad, so a zone listed twice fills
                // both slots.
                if (ad.ZoneId == ZoneIDs[index])
                {
                    _ads[index] = ad;
                    Debug.Log("OnInterstitialReady::" + _ads[index].ZoneId);
                }
            }
        }

        void OnExpiring(AdColony.InterstitialAd ad)
        {
            for (int index = 0; index < ZoneIDs.Length && index < _ads.Length; index++)
            {
                if (ad.ZoneId == ZoneIDs[index])
                {
                    _ads[index] = null;
                    Ads.RequestInterstitialAd(ZoneIDs[index], null);
                }
            }
        }

        void OnShowAdBreak()
        {
            // AdBreakZoneIndex must be below the zone count, because this log indexes _ads before
            // ShowAdByIndex checks the range.
            Debug.Log("ShowAdByIndex ::" + _ads[AdBreakZoneIndex]);
            ShowAdByIndex(AdBreakZoneIndex);
        }

        void OnShowBustOutAd()
        {
            Debug.Log("OnShowBustOutAd ::" + _ads[BustOutZoneIndex]);
            ShowAdByIndex(BustOutZoneIndex);
        }

        /// <summary>
        /// Does nothing when the index is past the end or that zone has no ready ad. A shown ad is
        /// used up, so the zone's slot is cleared and a new ad is requested.
        /// </summary>
        public void ShowAdByIndex(int index)
        {
            if (_ads.Length > index && _ads[index] != null)
            {
                Ads.ShowAd(_ads[index]);
                Debug.Log("ShowAd::" + _ads[index].ZoneId);
                _ads[index] = null;
                Ads.RequestInterstitialAd(ZoneIDs[index], null);
            }
        }
    }
}
