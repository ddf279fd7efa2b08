/*
 * Plays the banner configured for a side-bet result. The inspector list pairs results with
 * UIElement banners, and PlayFanfare shows the first match at the stored position for one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DoozyUI;

namespace TorsaRo {

    public class PlayerHandSideBetFanfare : MonoBehaviour {

    	// VARIABLES ■■■■■■■■■■■■■■■■■■■■■■■■■

		protected Vector3 fanfarePos = Vector3.zero;

		protected Transform myTransform;

		protected UIElement fanfare;

        // FUNCTIONS ■■■■■■■■■■■■■■■■■■■■■■■■■

        public List<BlackjackSideBetFanfare> BlackjackSideBetFanfares;
        [System.Serializable]
        public class BlackjackSideBetFanfare
        {
            public BlackjackGameplay.LuckyLadyHandResult HandResult;
            public UIElement Fanfare;
        }

        void Awake(){
			myTransform = transform;
		}

		/// <summary>
		/// Only stored; applied at the next Show.
		/// </summary>
		public void SetupFanfarePos(Vector3 pos){
			fanfarePos = pos;
		}

        public void PlayFanfare(BlackjackGameplay.LuckyLadyHandResult result)
        {
            // Find returns the first matching entry or null, so a result with no entry shows
            // nothing.
            BlackjackSideBetFanfare bjsbf = BlackjackSideBetFanfares.Find((bjsdf) => bjsdf.HandResult == result);
            if (bjsbf != null)
            {
                // Each coroutine hides the banner it showed, even when another shows within the
                // one-second hold.
                fanfare = bjsbf.Fanfare;
                StartCoroutine(PlayFanfare(fanfare));
            }
        }

        IEnumerator PlayFanfare(UIElement fanfare){
            fanfare.customStartAnchoredPosition = fanfarePos;
            fanfare.Show();
            yield return new WaitForSeconds(1f);
            fanfare.Hide();
        }
    }

} // namespace TorsaRo
