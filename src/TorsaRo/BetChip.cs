/*
 * Displays a chip by setting the first child Image, cached in Awake, to the ChipRef sprite at the
 * given index, so Awake must run before SetupChip.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TorsaRo
{
    public class BetChip : MonoBehaviour
    {
        [SerializeField] private Sprite[] ChipRef;

        private Transform myTransform;
        private Image spriteChip;

        private int value;

        private void Awake()
        {
            myTransform = transform;
            spriteChip = myTransform.GetComponentInChildren<Image>();
        }

        public void SetupChip(int chipIndex)
        {
            spriteChip.sprite = ChipRef[chipIndex];
        }
    }
}
