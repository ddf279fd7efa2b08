/*
 * Keeps the chip balance as static state shared by every BalanceManager and tells listeners
 * whether to snap or roll each change.
 */
using System;
using DoozyUI;
using UnityEngine;

namespace QuadeRex
{
    /// <summary>
    /// Static balance kept in PlayerPrefs under "Balance"; every assignment clamps the value to
    /// zero and, once Start has read the saved balance, saves it.
    /// </summary>
    public class BalanceManager : MonoBehaviour
    {
        public const string BALANCE_PREFS_KEY = "Balance";
        public static Action<int> SnapUpdateBalance;
        public static Action<int> RollUpdateBalance;

        public static Action<int> BalanceSet;

        private static bool _balanceInitialized;

        private static int _currentBalance;
        public static int CurrentBalance
        {
            get { return _currentBalance; }
            private set
            {
                _currentBalance = value;
                if (_currentBalance < 0)
                    _currentBalance = 0;

                // Nothing is written before the first Start loads the saved balance, so an early
                // change cannot overwrite the stored value.
                if (_balanceInitialized)
                    PlayerPrefsManager.SetInt(BALANCE_PREFS_KEY, _currentBalance);
            }
        }

        [SerializeField]
        private int StartingBalance;

        public static void ModifyBalance(int amount, bool NoRoll = false)
        {
            CurrentBalance += amount;

            // Losses and zero changes always snap; only positive changes without NoRoll roll.
            // Listeners get the requested amount, not the clamped change: at balance 100,
            // ModifyBalance(-200) leaves 0 but reports -200.
            if (NoRoll || amount <= 0)
            {
                if (SnapUpdateBalance != null)
                    SnapUpdateBalance(amount);
            }
            else
            {
                if (RollUpdateBalance != null)
                    RollUpdateBalance(amount);
            }
        }

        public static void SetBalance(int amount)
        {
            CurrentBalance = amount;

            if (BalanceSet != null)
                BalanceSet(amount);
        }

        void Start()
        {
            if (!_balanceInitialized)
            {
                _balanceInitialized = true;
                // Changes made before this point are added to the saved balance, e.g. saved 1000
                // plus an earlier ModifyBalance(50) gives 1050; setting the flag first makes this
                // SetBalance save the result.
                SetBalance(PlayerPrefsManager.GetInt(BALANCE_PREFS_KEY, StartingBalance) + CurrentBalance);
            }
        }

    }
}
