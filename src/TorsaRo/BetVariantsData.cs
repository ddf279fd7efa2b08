/*
 * Picks the table's bet variant from the static DeckVariant when the object wakes, and shows that
 * variant's background. Because DeckVariant is static, it must be set before Awake runs, for
 * example while another scene chooses a table. Awake deactivates every background first, then the
 * CurrentVariant setter indexes AllBetVariants and activates the chosen one.
 */
using UnityEngine;

namespace TorsaRo
{
    public class BetVariantsData : MonoBehaviour
    {
        [System.Serializable]
        public class BetVariant
        {
            public string name;

            public int minBet;

            public Transform BackgroundRef;
            public Transform BetButtonsRef;


            public int maxbet = int.MaxValue;
            public Color BackgroundColor = new Color(0f, 128f / 255f, 0f);
            public Color BackgroundSpotlight = new Color(0f, 128f / 255f, 0f);
        }

        /// <summary>
        /// Shared by all instances and kept across scene loads; only Awake reads it.
        /// </summary>
        public static int DeckVariant;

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
            foreach (var variant in AllBetVariants)
            {
                variant.BackgroundRef.gameObject.SetActive(false);
            }
            Debug.Log(DeckVariant);
            CurrentVariant = DeckVariant;
        }

        /// <summary>
        /// Activates the new background without hiding the previous one; only Awake hides all of
        /// them.
        /// </summary>
        private void UpdateGameVariant()
        {
            Debug.Log("UpdateGameVariant " + currentVariant);
            currentBetVariant = AllBetVariants[currentVariant];
            currentBetVariant.BackgroundRef.gameObject.SetActive(true);
        }
    }
}
