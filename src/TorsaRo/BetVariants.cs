/*
 * Defines a bet tier (name, limits and background colour) and a controller that selects one tier
 * from AllBetVariants by index.
 */
using UnityEngine;

namespace TorsaRo
{
    [System.Serializable]
    public class BetVariant
    {
        public string name;
        public int minBet;
        /// <summary>
        /// int.MaxValue acts as no upper limit unless the inspector sets one.
        /// </summary>
        public int maxbet = int.MaxValue;
        public Color BackgroundColor = new Color(0f, 128f / 255f, 0f);
    }

    public class BetVariantsController : MonoBehaviour
    {
        public BetVariant[] AllBetVariants;

        private int currentVariant;
        private BetVariant currentBetVariant;
        protected BlackjackTable GameTable;

        public int CurrentVariant
        {
            get
            {
                return currentVariant;
            }

            // Setting the index refreshes CurrentBetVariant from AllBetVariants at once. An index
            // outside the array throws after currentVariant has already changed.
            set
            {
                currentVariant = value;
                UpdateGameVariant();
            }
        }

        public BetVariant CurrentBetVariant
        {
            get
            {
                return currentBetVariant;
            }

            set
            {
                currentBetVariant = value;
            }
        }

        private void Awake()
        {
        }

        private void UpdateGameVariant()
        {
            Debug.Log("UpdateGameVariant " + currentVariant);
            currentBetVariant = AllBetVariants[currentVariant];
        }
    }
}
