/*
 * Data shape of the unlock rules config, filled from JSON by Unity's JsonUtility, so field names
 * must match the JSON keys.
 */
using System;
using QuadeRex;
using UnityEngine;

namespace QuadeRex
{
    [Serializable]
    public class UnlockablesModel
    {
        public int version;
        public UnlockablesDataModel[] unlockables;


        [Serializable]
        public class UnlockablesDataModel
        {
            public string action;
            public string type;
            public string req;
            public int reqcount;
            public int upsellcount;
        }

        public UnlockablesModel(string json)
        {
            // Defaults are set first, so keys missing from the JSON leave version at -1 and
            // unlockables null.
            version = -1;
            unlockables = null;
            JsonUtility.FromJsonOverwrite(json, this);
        }

        /// <summary>
        /// Overload that parses the asset's text through the string constructor.
        /// </summary>
        public UnlockablesModel(TextAsset Json) : this(Json.text)
        {
        }
    }
}
