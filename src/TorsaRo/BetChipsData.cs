/*
 * Maps each ChipValues enum member to its whole-number chip amount.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TorsaRo
{
    [Serializable]
    public class BetChipsData
    {
        /// <summary>
        /// Serializable list of denominations; the static GetChipValue does not read it.
        /// </summary>
        public ChipValues[] chipValues;

        /// <summary>
        /// The switch covers ten members, from Chip50 (50) to Chip1m (1,000,000). Any other value,
        /// such as an integer cast outside those members, falls through and returns 0, so callers
        /// should treat 0 as unknown.
        /// </summary>
        public static int GetChipValue(ChipValues chipValue)
        {
            int value = 0;

            switch (chipValue)
            {
                case ChipValues.Chip50:
                    value = 50;
                    break;
                case ChipValues.Chip250:
                    value = 250;
                    break;
                case ChipValues.Chip500:
                    value = 500;
                    break;
                case ChipValues.Chip1k:
                    value = 1000;
                    break;
                case ChipValues.Chip5k:
                    value = 5000;
                    break;
                case ChipValues.Chip10k:
                    value = 10000;
                    break;
                case ChipValues.Chip50k:
                    value = 50000;
                    break;
                case ChipValues.Chip100k:
                    value = 100000;
                    break;
                case ChipValues.Chip500k:
                    value = 500000;
                    break;
                case ChipValues.Chip1m:
                    value = 1000000;
                    break;
            }

            return value;
        }
    }
}
