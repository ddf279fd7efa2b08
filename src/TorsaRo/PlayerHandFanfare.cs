/*
 * Shows a short result banner over a player hand. Awake instantiates each assigned banner prefab
 * as a child and caches its UIElement. PlayFanfare maps a hand result to a coroutine that shows
 * the matching banner, waits one second and hides it. Every banner except the no-blackjack one
 * takes the position stored by SetupFanfarePos just before it shows, so that call must come first.
 * A banner whose prefab is unassigned keeps a null UIElement, so its fanfare must not be
 * requested.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DoozyUI;

namespace TorsaRo {

    public class PlayerHandFanfare : MonoBehaviour {

    	// VARIABLES ■■■■■■■■■■■■■■■■■■■■■■■■■

		protected Vector3 fanfarePos = Vector3.zero;

		protected Transform myTransform;

		[SerializeField]
		protected GameObject FanfareBJRef;
		protected UIElement fanfareBJ;

		[SerializeField]
		protected GameObject FanfareNoBJRef;
		protected UIElement fanfareNoBJ;

		[SerializeField]
		protected GameObject FanfareBustRef;
		protected UIElement fanfareBust;

		[SerializeField]
		protected GameObject FanfarePlayerWinRef;
		private UIElement fanfarePlayerWin;

		[SerializeField]
		protected GameObject FanfareDealerWinRef;
		private UIElement fanfareDealerWin;

		[SerializeField]
		protected GameObject FanfarePushRef;
		private UIElement fanfarePush;

		[SerializeField]
		protected GameObject FanfareInsuredRef;
		private UIElement fanfareInsured;

		// FUNCTIONS ■■■■■■■■■■■■■■■■■■■■■■■■■

		void Awake(){

			myTransform = transform;
            if (FanfareBJRef)
            {
                // The clone is parented here in local space and renamed to the prefab's name,
                // dropping the suffix Instantiate adds.
                var clone = Instantiate(FanfareBJRef, myTransform, false);
                clone.name = FanfareBJRef.name;
                fanfareBJ = clone.GetComponent<UIElement>();
            }

            if (FanfareBustRef)
            {
                var clone = Instantiate(FanfareBustRef, myTransform, false);
                clone.name = FanfareBustRef.name;
                fanfareBust = clone.GetComponent<UIElement>();
            }

            if (FanfarePlayerWinRef)
            {
                var clone = Instantiate(FanfarePlayerWinRef, myTransform, false);
                clone.name = FanfarePlayerWinRef.name;
                fanfarePlayerWin = clone.GetComponent<UIElement>();
            }

            if (FanfareDealerWinRef)
            {
                var clone = Instantiate(FanfareDealerWinRef, myTransform, false);
                clone.name = FanfareDealerWinRef.name;
                fanfareDealerWin = clone.GetComponent<UIElement>();
            }

            if (FanfarePushRef)
            {
                var clone = Instantiate(FanfarePushRef, myTransform, false);
                clone.name = FanfarePushRef.name;
                fanfarePush = clone.GetComponent<UIElement>();
            }

            if (FanfareInsuredRef)
            {
                var clone = Instantiate(FanfareInsuredRef, myTransform, false);
                clone.name = FanfareInsuredRef.name;
                fanfareInsured = clone.GetComponent<UIElement>();
            }

            if (FanfareNoBJRef)
            {
                var clone = Instantiate(FanfareNoBJRef, myTransform, false);
                clone.name = FanfareNoBJRef.name;
                fanfareNoBJ = clone.GetComponent<UIElement>();
            }
		}

		/// <summary>
		/// Only stored; it applies the next time a fanfare coroutine starts.
		/// </summary>
		public void SetupFanfarePos(Vector3 pos){
			fanfarePos = pos;
		}

        /// <summary>
        /// Each call starts its own coroutine, so two quick calls can overlap on the same banner.
        /// </summary>
        public void PlayFanfare(HandResult result) {
            // Results not listed here start nothing.
            switch (result) {
                case HandResult.Push:
                    StartCoroutine(PlayFanfarePush());
                    break;
                case HandResult.Win:
                    StartCoroutine(PlayFanfarePlayerWin());
                    break;
                case HandResult.Lose:
                    StartCoroutine(PlayFanfareDealerWin());
                    break;
                case HandResult.Bust:
                    StartCoroutine(PlayFanfareBust());
                    break;
                case HandResult.Blackjack:
                    StartCoroutine(PlayFanfareBlackjack());
                    break;
                case HandResult.Insured:
                    StartCoroutine(PlayFanfareInsured());
                    break;
            }
        }

        /// <summary>
        /// Takes no hand result and does not reposition the banner.
        /// </summary>
        public void PlayFanfareNoBlackjack()
        {
            StartCoroutine(PlayFanfareNoBJ());
        }

        IEnumerator PlayFanfareBlackjack() {
        	fanfareBJ.customStartAnchoredPosition = fanfarePos;
            fanfareBJ.Show();
            yield return new WaitForSeconds(1f);
            fanfareBJ.Hide();
        }

        IEnumerator PlayFanfarePlayerWin() {
        	fanfarePlayerWin.customStartAnchoredPosition = fanfarePos;
            fanfarePlayerWin.Show();
            yield return new WaitForSeconds(1f);
            fanfarePlayerWin.Hide();
        }

        IEnumerator PlayFanfareDealerWin() {
        	fanfareDealerWin.customStartAnchoredPosition = fanfarePos;

            // Int Random.Range excludes the upper bound, so rand is 1, 2 or 3. The start sound
            // becomes one of three names, and the dealer-win banner reuses the bust sound names.
            int rand = Random.Range(1, 4);
            string animSoundName = "fanfare bust " + rand;

            fanfareDealerWin.inAnimationsSoundAtStart = animSoundName;

            fanfareDealerWin.Show();
            // Waits one extra frame beyond the one-second hold before hiding.
            yield return null;
            yield return new WaitForSeconds(1f);
            fanfareDealerWin.Hide();
        }

        IEnumerator PlayFanfarePush() {
        	fanfarePush.customStartAnchoredPosition = fanfarePos;
            fanfarePush.Show();
            yield return new WaitForSeconds(1f);
            fanfarePush.Hide();
        }

        IEnumerator PlayFanfareBust() {
        	fanfareBust.customStartAnchoredPosition = fanfarePos;

            // Same 1-to-3 pick as the dealer-win banner, set before Show so this showing plays the
            // new sound.
            int rand = Random.Range(1, 4);
            string animSoundName = "fanfare bust " + rand;

            fanfareBust.inAnimationsSoundAtStart = animSoundName;
            
        	fanfareBust.Show();
            yield return new WaitForSeconds(1f);
            fanfareBust.Hide();
        }

        IEnumerator PlayFanfareInsured() {
        	fanfareInsured.customStartAnchoredPosition = fanfarePos;
            fanfareInsured.Show();
            yield return new WaitForSeconds(1f);
            fanfareInsured.Hide();
        }

        IEnumerator PlayFanfareNoBJ()
        {
            // Shows at whatever start position this banner already has.
            fanfareNoBJ.Show();
            yield return new WaitForSeconds(1f);
            fanfareNoBJ.Hide();
        }
    }

} // namespace TorsaRo
