/*
 * Clears either the main bet or the side bet of the seat given by SeatIndex through the gameplay
 * singleton, then plays the named click sound.
 */
using UnityEngine;
using QuadeRex;
using DoozyUI;

namespace TorsaRo
{
    public class ButtonClearBet : MonoBehaviour
    {
        [Header("Using this script to avoid bug with double click for the button to react")]

        [Space]
        public string SoundClickName = string.Empty;
        /// <summary>
        /// Passed to ClearBet and ClearSideBet as is, including its default of -1.
        /// </summary>
        public int SeatIndex = -1;
        public void OnButtonClick()
        {
            QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.ClearBet(SeatIndex);
            UIManager.PlaySound(SoundClickName);
        }

        public void OnButtonClick_Sidebet_Clear()
        {
            QuadeRex.GenericSingleton<BlackjackGameplay>.Instance.ClearSideBet(SeatIndex);
            UIManager.PlaySound(SoundClickName);
        }
    }
}
