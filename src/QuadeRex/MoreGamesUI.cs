/*
 * Builds the more-games scroll list. Awake loads the config through ConfigManager, falling back to
 * the ConfigGP asset's text, and either path parses it and starts PopulateList. That coroutine
 * creates one button per entry and sets its URL, then downloads each icon in turn, falling back to
 * a matching local texture or the game name. After each show animation, the list and layout are
 * toggled and every entry's grid is rescaled.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;

namespace QuadeRex
{
	public class MoreGamesUI : BaseUI
	{
		[SerializeField]
		private GameObject ButtonGameRef;

		[SerializeField]
		private GameObject ScrollListContentRef;

		[SerializeField]
		private ScrollRect scrollRect;

		[Header("Config Files")]		
		[SerializeField]
		private TextAsset ConfigWeb;
		
		[SerializeField]
		private TextAsset ConfigGP;

		[SerializeField]
		private TextAsset ConfigIOS;

		private MoreGamesModel myData;

		[Header("Fallback Data")]
		public List<Texture2D> fallbackTextures;

		protected override void Awake()
		{
			base.Awake();

			LoadConfig();

			// Both listeners run after every show animation. FixLayout reads myData, so it relies
			// on the config having loaded by then.
			myUIElement.OnInAnimationsFinish.AddListener(FixList);
			myUIElement.OnInAnimationsFinish.AddListener(FixLayout);
		}

		void Start()
		{
		}

		void FixLayout()
		{
			// A value near 1 places a default bottom-to-top vertical scrollbar near the top. The
			// scroll view is then toggled off and on to refresh it.
			scrollRect.verticalScrollbar.value = 0.985f;
			scrollRect.gameObject.SetActive(false);
			scrollRect.gameObject.SetActive(true);

			// GetChild(i) assumes the content's first children are the buttons PopulateList
			// created, in list order.
			for (int i = 0; i < myData.MoreGamesList.Length; i++)
			{
				ScrollListContentRef.transform.GetChild(i).GetComponent<ScaleListGrid>().Scale();
			}

		}

		void FixList()
		{
			// Delays the toggle by one and a half frame times. Invoke takes seconds, so at 60 fps
			// this is about 25 ms.
			Invoke("FixList__", Time.deltaTime * 1.5f);
		}

		void FixList__()
		{
			ScrollListContentRef.gameObject.SetActive(false);
			ScrollListContentRef.gameObject.SetActive(true);
		}

		void LoadConfig()
		{
			string config = string.Empty;

			// The first callback receives the fetched text. The second runs when fetching fails
			// and parses the bundled asset instead.
			GenericSingleton<ConfigManager>.Instance.GetConfig(ConfigGP.name, ConfigManager.EXTENSION.JSON, 
				(c)=>
				{
					config = c;
					myData = JsonUtility.FromJson<MoreGamesModel>(config);
					StartCoroutine(PopulateList());
				},
				()=>
				{
					config = ConfigGP.text;
					myData = JsonUtility.FromJson<MoreGamesModel>(config);
					StartCoroutine(PopulateList());
				}
			);
		}

		IEnumerator PopulateList()
		{
			Debug.Log("Populating MoreGamesUI ScrollList: " +
				"version=" + myData.Version + ", numObjects=" + myData.MoreGamesList.Length);
			for (int i = 0; i < myData.MoreGamesList.Length; i++)
			{
				// Every button is created before any download starts, so all entries appear at
				// once and child indices match list indices.
				GameObject listButtonObj = Instantiate(ButtonGameRef, ScrollListContentRef.transform, true);
				listButtonObj.name = "ButtonGame"+i.ToString();
				// The URL is set before any icon loads, so a button pressed meanwhile opens its game.
				listButtonObj.GetComponent<MoreGamesButton>().URL = myData.MoreGamesList[i].GameURL;
			}

			for (int i = 0; i < myData.MoreGamesList.Length; i++)
			{
				UIButton uiButtonRef = ScrollListContentRef.transform.GetChild(i).GetComponent<UIButton>();
				MoreGamesButton buttonRef = uiButtonRef.GetComponent<MoreGamesButton>();

				// download images and use for button
				WWW www = new WWW(myData.MoreGamesList[i].ImageURL);

				// Workaround to fix layout group not resizing the children.
				uiButtonRef.RectTransform.localScale = Vector3.one;

				// Icons download one after another, and each yield waits for its request to
				// finish.
				yield return www;
				if (www.error == null)
				{
					buttonRef.LoadingBackgroundLabel.text = string.Empty;

					// The 1x1 texture is resized by LoadImage to fit the downloaded image.
					Texture2D tex = new Texture2D(1, 1, TextureFormat.RGBA32, false);
					tex.LoadImage(www.bytes);
					tex.Apply();
					tex.Compress(false);
					
					uiButtonRef.Button.image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
				}
				else
				{
					// The fallback is found by name: the fixed prefix's length is cut from the
					// start of the image URL and ".png" is removed. For example, a URL made of
					// that prefix plus "poker.png" matches a texture named "poker".
					Texture2D fallback = fallbackTextures.Find((t) 
						=> t.name == myData.MoreGamesList[i].ImageURL.Substring("https://images.gamestudio.example/studio/gameicons/".Length).Replace(".png",string.Empty));
					
					if (fallback != null)
					{
						buttonRef.LoadingBackgroundLabel.text = string.Empty;
						uiButtonRef.Button.image.sprite = Sprite.Create(fallback, new Rect(0, 0, fallback.width, fallback.height), Vector2.zero);
					}
					else
					{
						// With no icon at all, the game name appears on the loading label.
						buttonRef.LoadingBackgroundLabel.text = myData.MoreGamesList[i].GameName;
					}
				}

				{
					// Copying the name into a per-iteration local gives each click handler its own
					// name. The label shows the description.
					string providerName = myData.MoreGamesList[i].GameName;
					uiButtonRef.ButtonLabel.text = myData.MoreGamesList[i].GameDescription;

					buttonRef.ThisButton.onClick.AddListener(OnClick);
					void OnClick() { OnMoreGamesButtonClick(providerName); }

				}

				www.Dispose();
				www = null;
			}
		}

		/// <summary>
		/// Hides the veil and this panel, then logs the game name. The URL itself is opened by the
		/// MoreGamesButton listener.
		/// </summary>
		void OnMoreGamesButtonClick(string gameName)
		{
			VeilManager.HideVeilForced(true);
			myUIElement.Hide(true);

			AnalyticsController.instance.LogMenuEvent(gameName, "MoreGames");
		}

		public void OnButtonClick_Close()
		{
			AnalyticsController.instance.LogMenuEvent("Close Menu", "MoreGames");
		}
    }
}
