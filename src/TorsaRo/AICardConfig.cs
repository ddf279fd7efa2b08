/*
 * Reads AI card rules from JSON and serves them to other code. Start asks ConfigManager for text
 * named after the bundled TextAsset; a null result, or the second callback, uses the bundled text
 * instead. LoadConfig parses the text with JsonUtility into the nested serializable models, caches
 * the three arrays and only then sets isReady. Until isReady is true the cached arrays are null,
 * so callers should check it before calling the getters.
 */
using System.Collections.Generic;
using UnityEngine;
using QuadeRex;

namespace TorsaRo
{
    public class AICardConfig : MonoBehaviour
    {
        [System.Serializable]
        public class AICardConfigModel
        {
            /// <summary>
            /// Field names must match the JSON keys, because JsonUtility maps fields by name.
            /// </summary>
            public AICardsTutorialHands[] TutorialCards;
            public AICardsLuckySetup[] AICardsLuckySetups;
            public AICardsLuckyBoostType[] AICardsLuckyBoostTypes;

            public static AICardConfigModel CreateFromJSON(string jsonString)
            {
                return JsonUtility.FromJson<AICardConfigModel>(jsonString);
            }
        }

        [System.Serializable]
        public class AICardsTutorialHands
        {
            /// <summary>
            /// One-based hand number; GetTutorialCards compares it with its zero-based index plus
            /// one.
            /// </summary>
            public int handNum;
            public string[] TutorialCards;
        }

        [System.Serializable]
        public class AICardsLuckySetup
        {
            public int stagemin;
            public int stagemax;
            public string stagename;
            public int boostchancepercent;
        }

        [System.Serializable]
        public class AICardsLuckyBoostType
        {
            public string boostname;
            public int boostchance;
            public string[] playercardsreceived;
            public string[] dealercardsreceived;
            public string[] dealercardsignored;
        }

        [SerializeField] protected TextAsset AICardConfigModelJson;

        public bool isReady;
        protected AICardConfigModel _aiConfig;
        protected AICardsTutorialHands[] _aiTutorCards;
        protected AICardsLuckySetup[] _aiLuckySetup;
        protected AICardsLuckyBoostType[] _aiBoosts;

        protected List<CardData> _tutorialCards;

        /// <summary>
        /// Builds the scripted cards for hand handIndex from the first matching entry only;
        /// handIndex is zero-based, so 0 matches handNum 1. Each text must be a Symbols name or
        /// Enum.Parse throws, and the suit is drawn at random from 0 to 3. No matching entry
        /// returns an empty array.
        /// </summary>
        public CardData[] GetTutorialCards(int handIndex)
        {
            _tutorialCards = new List<CardData>();

            for (int j = 0; j < _aiTutorCards.Length; j++)
            {
                if (_aiTutorCards[j].handNum == handIndex + 1)
                {
                    foreach (var cardtext in _aiTutorCards[j].TutorialCards)
                    {
                        CardData cardData = new CardData((Suits)UnityEngine.Random.Range(0, 4), (Symbols)System.Enum.Parse(typeof(Symbols), cardtext));
                        Debug.Log(cardData);
                        _tutorialCards.Add(cardData);
                    }

                    break;
                }
            }

            return _tutorialCards.ToArray();
        }

        /// <summary>
        /// Returns the cached array itself, so a caller's edits change the shared config.
        /// </summary>
        public AICardsLuckySetup[] GetPossibleLuckLevels()
        {
            return _aiLuckySetup;
        }

        public AICardsLuckyBoostType[] GetPossibleBoostForApplying()
        {
            return _aiBoosts;
        }

        public void Start()
        {

            GenericSingleton<ConfigManager>.Instance.GetConfig(AICardConfigModelJson.name, ConfigManager.EXTENSION.TXT, (config) =>
            {
                if (config == null)
                { 
                    config = AICardConfigModelJson.text;
                    }
                LoadConfig(config);
            }, () =>
            {
                LoadConfig(AICardConfigModelJson.text);
            });
        }

        private void LoadConfig(string text)
        {
            _aiConfig = AICardConfigModel.CreateFromJSON(text);
            _aiTutorCards = _aiConfig.TutorialCards;
            _aiLuckySetup = _aiConfig.AICardsLuckySetups;
            _aiBoosts = _aiConfig.AICardsLuckyBoostTypes;
            isReady = true;
        }
    }
}
