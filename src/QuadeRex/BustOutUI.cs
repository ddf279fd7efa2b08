/*
 * Bust-out dialog for a player who has run out of chips. Other code raises the static
 * ShowBustOutUIEvent with a bust count. A count below 1 shows the free-chips dialog, and 1 or more
 * shows the spin-for-chips dialog, with the veil behind either. AwardFreeChips then collects chips
 * through BustOutManager and leaves a completion callback that branches on the active scene and
 * the stored count.
 */
using System;
using DoozyUI;
using TMPro;
using UnityEngine;
using QuadeRex;


namespace QuadeRex
{

    public class BustOutUI : BaseUI
    {
        #region Serializable Fields

        #endregion


        #region Main Interface

        public static Action<int> ShowBustOutUIEvent;

        #endregion

        #region Private 
        /// <summary>
        /// Last bust count received by ShowBustOut, read later by AwardFreeChips and by its
        /// completion callback.
        /// </summary>
        private int bustcount = 0;
        #endregion

        [Header("Dialog References")]
        [SerializeField] private GameObject BustOutDialogFreeChips;
        [SerializeField] private GameObject BustDialogSpinForChips;

        [Header("UI References")]
        [SerializeField] private TextMeshProUGUI TextChipAmt;

        #region MonoBehaviours
        protected override void Awake()
        {
            base.Awake();
            // A static event: the handler is removed again in OnDestroy.
            ShowBustOutUIEvent += ShowBustOut;
                // Appends the formatted free-chip amount to the label's existing scene text, once
                // per Awake.
                TextChipAmt.text = TextChipAmt.text + GameConstants.BustOutFreeChips.ToScoringFormatNoK();
        }

        private void OnDestroy()
        {
            ShowBustOutUIEvent -= ShowBustOut;
        }
        #endregion

        public void ShowBustOut(int bustcount)
        {               
            // The parameter shadows the field, so this. is needed to keep the count.
            this.bustcount = bustcount;
            BustOutDialogFreeChips.SetActive(bustcount < 1);
            BustDialogSpinForChips.SetActive(bustcount >= 1);

            VeilManager.ShowVeilForced();
            // The veil appears at once, and the dialog follows half a second later through
            // BaseUI.Show.
            Show(0.5f);
        }

        public void AwardFreeChips()
        {

            // Assigned rather than added, so it replaces any earlier completion callback. It reads
            // bustcount when it runs, not when it is created.
            BustOutManager.OnBustOutComplete = () =>
            {

                //refresh for main menu only
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 1)
                {
                    // Runs only in the scene at build index 1, where FindObjectOfType returns the
                    // first active MainMenu.
                    GameObject.FindObjectOfType<MainMenu>().RefreshMenu();
                }

                else
                {
                    //haven't spun for chips
                    if (bustcount >= 1)
                    {
                        BustOutManager.CollectFreeChips(null, -1);
                    }
                }
            };

            // Example: on a first bust (count 0) this passes GameConstants.BustOutFreeChips. Later
            // busts pass 0 here, and the completion callback then calls CollectFreeChips again
            // with null and -1.
            if (bustcount < 1)
            {
                BustOutManager.CollectFreeChips(transform, GameConstants.BustOutFreeChips);
            }
            else
            {
                BustOutManager.CollectFreeChips(transform, 0);
            }
            
        }

    }
    
}
