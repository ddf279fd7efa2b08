using UnityEngine;

namespace QuadeRex
{
    public class ButtonDropDownMenu : MonoBehaviour
    {
        /// <summary>
        /// This an event handler for the menu button.
        /// </summary>
        public void OnButtonClick()
        {
            // The click is logged before the drop-down menu opens.
            AnalyticsController.instance.LogMenuEvent("Menu button", "HUD");
            HUD.ShowDropMenu();
        }
    }

}
