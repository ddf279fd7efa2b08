/*
 * Holds inspector-set chip transforms, their pool amounts and the pool's parent transform.
 */
using UnityEngine;

namespace TorsaRo
{
    public class BetChipPool : MonoBehaviour
    {
        public Transform[] BetChips;
        public int[] BetChipsPoolAmount;
        public Transform ChipPoolTransform;
    }
}
