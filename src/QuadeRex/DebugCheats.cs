/*
 * Debug menu toggled with the backquote key; its buttons add to or set the player's balance from
 * an input field, and load scene 2.
 */
using DoozyUI;
using QuickEngine.Common;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace QuadeRex
{
    public class DebugCheats : MonoBehaviour
    {
        public GameObject thisDebugMenu;
        public InputField thisInputDebugField;
        /// <summary>
        /// Starts false, matching the menu being hidden in Start.
        /// </summary>
        bool isAcitve;
        // Start is called before the first frame update
        void Start()
        {
            thisDebugMenu.SetActive(false);
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyUp(KeyCode.BackQuote))
            {
                ShowHideUI();
            }
        }

        void ShowHideUI()
        {
            isAcitve = !isAcitve;
            thisDebugMenu.SetActive(isAcitve);
        }

        public void AddChips()
        {
            // int.Parse throws on empty or non-integer text, so the field must hold a whole
            // number, which may be negative.
            PlayerManager.Instance.PlayerBalance += int.Parse(thisInputDebugField.text);

        }

        public void SetChips()
        {
            PlayerManager.Instance.PlayerBalance = int.Parse(thisInputDebugField.text);
        }

        public void LoadSceneCheat()
        {
            // The loading screen is raised before the asynchronous load begins.
            LoadingScreenUI.ShowLoadingScreenOnLoadingStartEvent.Invoke();
            Singleton<SceneLoader>.Instance.LoadSceneAsync(2);
        }
    }
}
