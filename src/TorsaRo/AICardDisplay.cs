/*
 * Shows per-seat streak, luck and boost debug text, driven by AICardHelper events. Handlers are
 * attached in OnEnable and removed in OnDisable, so a disabled object gets no updates. Each event
 * passes a seat index into infoDisplayContainers and string arguments. The value "init" fills a
 * default only when the field is still blank, and Awake makes sure of that by clearing the text
 * and hiding every container.
 */
using TMPro;
using UnityEngine;

namespace TorsaRo
{
    public class AICardDisplay : MonoBehaviour
    {

        [System.Serializable]
        public class AIInfoDisplayContainer
        {
            public GameObject thisGameobject;
            public TextMeshProUGUI TextStreak;
            public TextMeshProUGUI TextLuck;

            public TextMeshProUGUI TextDebugChance;
            public TextMeshProUGUI TextDebugBoost;
        }

        /// <summary>
        /// One entry per seat; an event for a seat outside the array throws.
        /// </summary>
        [SerializeField] protected AIInfoDisplayContainer[] infoDisplayContainers;

        private void OnEnable()
        {
            AICardHelper.OnPlayerStreakChange += UpdateStreak;
            AICardHelper.OnPlayerLuckChange += UpdateLuckDisplay;
            AICardHelper.OnPlayerBoostApplied += UpdateLuckDisplayApplied;
        }

        private void OnDisable()
        {
            AICardHelper.OnPlayerStreakChange -= UpdateStreak;
            AICardHelper.OnPlayerLuckChange -= UpdateLuckDisplay;
            AICardHelper.OnPlayerBoostApplied -= UpdateLuckDisplayApplied;
        }

        private void Awake()
        {
            foreach (var container in infoDisplayContainers)
            {
                container.TextStreak.text = string.Empty;
                container.TextLuck.text = string.Empty;
            }

            foreach (var container in infoDisplayContainers)
            {
                container.thisGameobject.SetActive(false);
            }
        }

        private void UpdateStreak(int seat, params string[] val)
        {

            if (val[0] == "init")
            {
                // Repeated init keeps an existing streak, so a shown "3" stays instead of being
                // reset to "0".
                if (infoDisplayContainers[seat].TextStreak.text == string.Empty)
                {
                    infoDisplayContainers[seat].TextStreak.text = "0";
                }
            }
            else
            {
                infoDisplayContainers[seat].TextStreak.text = val[0];
            }
        }

        private void UpdateLuckDisplay(int seat, params string[] p)
        {
            if (p[0] == "init")
            {
                if (infoDisplayContainers[seat].TextLuck.text == string.Empty)
                    infoDisplayContainers[seat].TextLuck.text = ("EVEN");
            }
            else
            {
                // Non-init calls need at least two strings: the luck label first, then the chance
                // text.
                infoDisplayContainers[seat].TextLuck.text = p[0];
                infoDisplayContainers[seat].TextDebugChance.text = p[1];
            }
        }

        private void UpdateLuckDisplayApplied(int seat, params string[] p)
        {
            infoDisplayContainers[seat].TextDebugBoost.text = p[0].ToString();
        }
    }
}
