/*
 * Opens its stored URL when its button is clicked. Awake wires the click, and the list-building
 * code assigns the URL afterwards.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace QuadeRex
{
	public class MoreGamesButton: MonoBehaviour
	{
		protected Button _thisButton;

		public string URL { get; set; }

		public Button ThisButton { get { return _thisButton; } }

		public GameObject LoadingBackgroundImage;
		public TextMeshProUGUI LoadingBackgroundLabel;

		public void ButtonPress()
		{
			Debug.Log("More Games btn_press: " + URL);
			Application.OpenURL(URL);
		}

		protected void Awake()
		{
			_thisButton = GetComponent<Button>();
			_thisButton.onClick.AddListener(ButtonPress);
		}
	}
}
