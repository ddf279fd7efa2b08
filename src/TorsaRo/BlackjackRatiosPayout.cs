/*
 * Holds inspector-editable payout tables in which each VariantRatioPayouts entry pairs a
 * BJ_VARIANT with an array of named integer ratios. The string constants give names for blackjack,
 * queen-of-hearts pair and twenty-pair outcomes that the PayoutName of those entries can match.
 */
using UnityEngine;

namespace TorsaRo
{
    [System.Serializable]
    public class RatioPayout
    {
        public string PayoutName;
        public int ratio;
    }

    [System.Serializable]
    public class VariantRatioPayouts
    {
        public BJ_VARIANT Variant;

        public RatioPayout[] Ratios;
    }

    public class BlackjackRatiosPayout : MonoBehaviour
    {
        public const string BLACKJACKPAYOUT = "Blackjack";

        public const string QUEENPAIRWITHBJ = "QueenHeartsPairWithBlackjack";

        public const string QUEENPAIR = "QueenHeartsPair";

        public const string PAIRMATCHED_20 = "MatchedTwenty";

        public const string PAIRMATCHEDSUIT_20 = "SuitedTwenty";

        public const string PAIRMATCHEDNOSUIT_20 = "UnsuitedTwenty";

        public VariantRatioPayouts[] VariantRatioPayouts;
    }
}
