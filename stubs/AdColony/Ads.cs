// Stand-in for the AdColony SDK (namespace AdColony; its enums are the game's own src/AdColony/Enums.cs).
// Configure makes the zones and reports them at the next frame; a requested interstitial is ready at
// the next frame; a show prints "AdColony: showing interstitial ad of zone <id>". An ad is good for
// one show: once shown it has Expired, and a fresh one must be requested (OnExpiring is not raised
// for an ad that expired by being shown).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AdColony
{
    public class AppOptions
    {
        // An AdOrientationType: that enum is built into the game's assembly, which this one can't see.
        public Enum AdOrientation { get; set; }
    }

    public class AdOptions
    {
    }

    public class Zone
    {
        internal Zone(string identifier)
        {
            Identifier = identifier;
        }

        public string Identifier { get; private set; }
    }

    public class InterstitialAd
    {
        internal InterstitialAd(string zoneId)
        {
            ZoneId = zoneId;
        }

        public string ZoneId { get; private set; }

        public bool Expired { get; internal set; }
    }

    public static class Ads
    {
        public static event Action<List<Zone>> OnConfigurationCompleted;
        public static event Action<InterstitialAd> OnRequestInterstitial;
        public static event Action<InterstitialAd> OnExpiring;

        static List<Zone> _zones = new List<Zone>();

        static Ads()
        {
            EngineLoop.Reset += () =>
            {
                OnConfigurationCompleted = null;
                OnRequestInterstitial = null;
                OnExpiring = null;
                _zones = new List<Zone>();
            };
        }

        public static void Configure(string appId, AppOptions appOptions, params string[] zoneIds)
        {
            List<Zone> zones = zoneIds.Select(id => new Zone(id)).ToList();
            _zones = zones;
            EngineLoop.Post(() =>
            {
                if (OnConfigurationCompleted != null)
                    OnConfigurationCompleted(zones);
            });
        }

        public static Zone GetZone(string zoneId)
        {
            return _zones.FirstOrDefault(z => z.Identifier == zoneId);
        }

        public static void RequestInterstitialAd(string zoneId, AdOptions adOptions)
        {
            if (GetZone(zoneId) == null)
            {
                Debug.LogWarning("AdColony: no configured zone " + zoneId);
                return;
            }
            InterstitialAd ad = new InterstitialAd(zoneId);
            EngineLoop.Post(() =>
            {
                if (OnRequestInterstitial != null)
                    OnRequestInterstitial(ad);
            });
        }

        public static void ShowAd(InterstitialAd ad)
        {
            if (ad.Expired)
            {
                Debug.LogWarning("AdColony: the ad of zone " + ad.ZoneId + " has expired");
                return;
            }
            Debug.Log("AdColony: showing interstitial ad of zone " + ad.ZoneId);
            ad.Expired = true;
        }
    }
}
