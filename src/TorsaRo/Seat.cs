/*
 * Abstract base for a table seat that owns player hands and their bets. Awake instantiates
 * handsNum copies of the hand prefab as children named with a 1-based suffix, and PlayerHand
 * returns the one at activeHandIndex. handsNum needs a value before this base Awake runs, or the
 * hand array is empty. Derived seats implement the two fanfare methods.
 */
using UnityEngine;

namespace TorsaRo {
    /// <summary>
    /// Spot virtual MonoBehaviour.
    /// </summary>
    public abstract class Seat : MonoBehaviour {

        
        [SerializeField]
		protected GameObject PlayerHandRef;

		[SerializeField]
		protected PlayerHandFanfare PlayerHandFanfareRef;
		
        protected ChipBetArea[] betArea;

        protected ChipBetArea betAreaSide;

		protected Transform myTransform;

        protected int handsNum;

        protected PlayerHand[] playerHand;

        protected int activeHandIndex;

        public int ActiveHandIndex { get { return activeHandIndex; } }

        public int TotalBet {
            get {
                // Bet areas are collected from children on the first read and cached, so areas
                // added later are not counted.
                if (betArea == null) {
                    betArea = GetComponentsInChildren<ChipBetArea>();
                }
                int totalBet = 0;
                for (int i = 0; i < betArea.Length; i++) {
                    totalBet += betArea[i].TotalBet;
                }

                return totalBet;
            }
        }

        public int SideBet {
            get {
                // A seat with no side-bet area reports 0.
                if (betAreaSide == null) return 0;
                else return betAreaSide.TotalBet;
            }
        }

        public PlayerHand PlayerHand { get { return playerHand[activeHandIndex]; } }

        protected virtual void Awake() {
        	myTransform = transform;
        	if(PlayerHandRef){

        		playerHand = new PlayerHand[handsNum];

        		for(int i = 0; i < handsNum; i ++){
        			var clone = Instantiate(PlayerHandRef, myTransform, false);
        			clone.name = PlayerHandRef.name + (i+1).ToString();
					playerHand[i] = clone.GetComponent<PlayerHand>();
				}

				activeHandIndex = 0;
			}
        }

		protected int fanfareHandIndex;
        protected PlayerHandFanfare[] playerHandFanfare;
        public abstract void PlayFanfare(HandData Hand);
        public abstract void PlayFanfare(bool isBJCheckFailed = false);
    }
} // namespace TorsaRo
