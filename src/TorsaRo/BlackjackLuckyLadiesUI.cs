/*
 * Shows the Lucky Ladies side-bet panel only when the current blackjack variant is
 * DECK_LUCKYLADIES, and fills each entry's multiplier text from the payout configuration for that
 * variant. The panel tweens between its starting and a configured zoomed position and scale,
 * hiding its labels while zoomed. Other code can highlight one payout entry by invoking the static
 * BlackjackLuckyLadiesComboHighlightEvent with that entry's id.
 */
using QuadeRex;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

namespace TorsaRo
{
    public class BlackjackLuckyLadiesUI : BaseUI
    {
        [Serializable]
        public class BJLuckyLadyContent
        {
            public string id;
            public TextMeshProUGUI BetMultiplierText;
            public Image SpriteBgGold;
        }

        public BJLuckyLadyContent[] BJLuckyLadyContents;
        public BlackjackRatiosPayout BJLuckyLadyPayoutInfo;
        [Header("Zooming In Refs/Variables")]
        public GameObject[] Labels;
        protected RectTransform thisRect;
        protected Vector2 initPos;
        public Vector2 zoomedPos;
        protected Vector3 initScale;
        public Vector3 zoomedScale;
        public float zoomDuration = 0.1f;


        [Header("Extra sprites for BJ table")]
        public GameObject SpritePayoutInfo;

        /// <summary>
        /// Holds a single handler, so the most recently awakened panel receives every highlight.
        /// </summary>
        public static Action<string> BlackjackLuckyLadiesComboHighlightEvent;

        protected override void Awake()
        {
            base.Awake();
            // Assigned in Awake, so the event is wired even on a panel that Start then hides.
            BlackjackLuckyLadiesComboHighlightEvent = OnComboHighlight_Event;
        }

        protected void Start()
        {
            bool isluckylady = QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.GetCurrVariant().variant == BJ_VARIANT.DECK_LUCKYLADIES;
            SpritePayoutInfo.SetActive(isluckylady);
            // Deactivating does not stop this method; the rest of Start still records the starting
            // position and scale and fills the texts.
            this.gameObject.SetActive(isluckylady);
            thisRect = GetComponent<RectTransform>();
            // The zoom methods use thisRect and these starting values, so they must not be called
            // before Start has run.
            initPos = thisRect.anchoredPosition;
            initScale = thisRect.localScale;
            UpdateRatioBetInfo();
        }
        protected void UpdateRatioBetInfo()
        {
            RatioPayout[] ratios = new RatioPayout[0];
            // If several entries list the variant, the last one wins; if none do, ratios stays
            // empty and the texts keep their current content.
            foreach (VariantRatioPayouts variantpayout in BJLuckyLadyPayoutInfo.VariantRatioPayouts)
            {

                if (variantpayout.Variant == BJ_VARIANT.DECK_LUCKYLADIES)
                {
                    ratios = variantpayout.Ratios;
                }
            }

            foreach (BJLuckyLadyContent bj_lc in BJLuckyLadyContents)
            {
                foreach (RatioPayout ratio in ratios)
                {
                    if (ratio.PayoutName == bj_lc.id)
                    {
                        // A ratio of 25 shows as "25x".
                        bj_lc.BetMultiplierText.text = ratio.ratio + "x";
                    }
                }
            }

        }

        public void OnToggle_ZoomView()
        {
            // Finishes any running tweens of this panel's rect at once, so rapid toggles start
            // from a settled state.
            DOTween.Complete(thisRect);
            thisRect.DOAnchorPos(zoomedPos, zoomDuration);
            thisRect.DOScale(zoomedScale, zoomDuration);
            foreach (GameObject obj in Labels)
            {
                obj.SetActive(false);
            }
        }

        public void OnToggle_ZoomOutView()
        {
            DOTween.Complete(thisRect);
            thisRect.DOAnchorPos(initPos, zoomDuration);
            thisRect.DOScale(initScale, zoomDuration);
            foreach (GameObject obj in Labels)
            {
                obj.SetActive(true);
            }
        }

        /// <summary>
        /// Only the first content with a matching id flashes: its gold background blends to white
        /// over 0.5 s, then after a 2 s delay blends back to clear over 1 s. An unknown id does
        /// nothing.
        /// </summary>
        protected void OnComboHighlight_Event(string id)
        {
            foreach (BJLuckyLadyContent bj_lc in BJLuckyLadyContents)
            {
                if (bj_lc.id.Equals(id))
                {
                    bj_lc.SpriteBgGold.DOBlendableColor(Color.white, 0.5f).OnComplete(() =>
                    {
                        bj_lc.SpriteBgGold.DOBlendableColor(Color.clear, 1f).SetDelay(2f);
                    });
                    return;
                }
            }
        }

    }
}
