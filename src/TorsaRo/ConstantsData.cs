/*
 * Shared timing values, hand scales, UI and sound strings, and a default minimum bet.
 */
namespace TorsaRo
{
    public class ConstantsData
    {
        public const float delayForHiddenCard = 0.25f;

        public const float waitBetweenFinishDealOperations = 1f;
        public const float waitAfterResultDisplay = 2f;
        public const float waitBetweenClears = 1f;

        public const float dealCardTime = 0.33333333f;
        public const float dealerFlipCardTime = 0.25f;
        public const float discardCardTime = 0.5f;
        public const float handResultShowingTime = 1f;

        /// <summary>
        /// Evaluates to about 0.667; the float literals keep integer division from giving 0.
        /// </summary>
        public const float handScaleMultiplierForSplit = 2f / 3f;
        public const float handScaleDefault = 1;

        public const string DEAL = "Deal";
        public const string NEEDMINBET = "Need Min Bet";
        public const string WINSOUND = "chips collecting";

        /// <summary>
        /// Static rather than const, so it can change at runtime and every reader sees the change.
        /// </summary>
        public static int minbet = 100;
    }
}
