/*
 * Loads tuning values from a JSON text asset and copies them into GameConstants' static fields,
 * the ad interval and the ad warning text. Nothing loads on Awake; Init or InitFromText must be
 * called, and values read before that stay at their defaults.
 */
using System;
using UnityEngine;
using QuadeRex;

namespace QuadeRex
{
    [Serializable]
    public class GameConstantsInfo
    {
        public int StartingBalance;
        public int BustOutFreeChips;
        public int BigSpinCost;
        public int BustOutMinBalance;
        public int AdsTimerPeriod;
        public string SponsorText;

        public static GameConstantsInfo CreateFromJSON(string jsonString)
        {
            // Fields are matched to JSON keys by name; a key missing from the JSON leaves its
            // field at 0 or null, and that value is still copied over the default.
            return JsonUtility.FromJson<GameConstantsInfo>(jsonString);
        }
    }


    public class GameConstantsController : GenericSingleton<GameConstantsController>
    {
        public string jsonName;
        public TextAsset jsonConstants;
        protected GameConstantsInfo _gameConstantsInfo;
        public string assetBundleContainerName = "preload";

        public override void Awake()
        {
            base.Awake();
        }

        // Use this for initialization
        public void Init()
        {
            // Without an assigned asset nothing changes and the defaults remain.
            if (jsonConstants == null)
                return;

            InitFromText(jsonConstants.text);
        }

        public void InitFromText(string text)
        {
            _gameConstantsInfo = GameConstantsInfo.CreateFromJSON(text);

            GameConstants.StartingBalance = _gameConstantsInfo.StartingBalance;
            GameConstants.BustOutFreeChips = _gameConstantsInfo.BustOutFreeChips;
            GameConstants.BigSpinCost = _gameConstantsInfo.BigSpinCost;
            GameConstants.BustOutMinBalance = _gameConstantsInfo.BustOutMinBalance;
            IntervalAdController.AdInterval = _gameConstantsInfo.AdsTimerPeriod;
            AdWarningUI.WarningText = _gameConstantsInfo.SponsorText;
        }
    }
}
