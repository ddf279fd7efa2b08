/*
 * Gates the lobby's game-mode buttons and starts play. On enable and after each database sync,
 * RefreshMenu restarts the welcome gesture animation and makes each button interactable only when
 * the player's balance reaches its minimum bet. It then applies unlock requirements, which can
 * only turn buttons off, and records the unlock state back to the unlockables controller.
 * LoadGameplay, bound to the buttons, logs the chosen mode, stores the variant and loads the
 * matching scene.
 */
using TMPro;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using DoozyUI;
using Firebase.Analytics;
using Singleton = QuickEngine.Common.Singleton<DoozyUI.SceneLoader>;

namespace QuadeRex
{
	public class MainMenu : MonoBehaviour 
	{
		/// <summary>
		/// Holds one lobby button's pieces. The GameObject fields are set in the Inspector, and the
		/// properties fetch their components again on each access.
		/// </summary>
		[System.Serializable]
		public class MainMenuButton
		{
			public GameObject _Button;
			public GameObject _ButtonHighlight;
			public GameObject _SourceImage;
			public GameObject _ButtonText;
			public GameObject _UnlockText;
			public GameObject _LockIcon;
			public Color _LockColor;
			public GameObject[] MiscObjects;
			
			public UIButton Button			{ get { return _Button.GetComponent<UIButton>(); } }
			protected Image ButtonHighlight	{ get { return _ButtonHighlight.GetComponent<Image>(); } }
			protected Image SourceImage		{ get { return _SourceImage.GetComponent<Image>(); } }
			public TextMeshProUGUI UnlockText { get { return _UnlockText.GetComponent<TextMeshProUGUI>(); } }
			
			/// <summary>
			/// Setting this also shows the highlight only while the button is enabled. It points
			/// the button's target graphic at the highlight, or at the plain image when disabled,
			/// so the disabled tint lands on the visible graphic.
			/// </summary>
			public bool Interactable
			{
				get { return Button.Button.interactable; }
				set
				{
					Button.Button.interactable = value;
					ButtonHighlight.gameObject.SetActive(Button.Button.interactable);
					Button.Button.targetGraphic = Button.Button.interactable ? ButtonHighlight : SourceImage;

					// Turning the image off and on makes Unity run its disable and enable
					// callbacks, which re-applies the graphic's state after the target swap.
					SourceImage.gameObject.SetActive(false);
					SourceImage.gameObject.SetActive(true);

					// Extra decorations follow the same enabled state. MiscObjects must not be
					// null, or this loop throws.
					for (int i = 0; i < MiscObjects.Length; i++)
						MiscObjects[i].gameObject.SetActive(Button.Button.interactable);
				}
			}
		}

		[SerializeField] private MainMenuButton buttonSixDeck;
		[SerializeField] private MainMenuButton buttonSingleDeck;
		[SerializeField] private MainMenuButton buttonHighRoller;
		[SerializeField] private MainMenuButton buttonBigSpin;
		[SerializeField] private MainMenuButton buttonLuckyLadies;

		Color cachedDisabledColor;

		[Header("PARAMETERS FOR MAIN MENU METHODS")]
		public int minBetSixDeck = 100;
		public int minBetSingleDeck = 500;
		public int minBetHighRoller = 1000;
		public int minBetBigSpin = 2000;
		public int minBetLuckyLadies = 5000;
		
		private void Awake()
		{
			// Keeps the six-deck button's disabled color so UpdateButtonTextWinReq can restore it
			// on buttons that were tinted with their lock color.
			cachedDisabledColor = buttonSixDeck.Button.Button.colors.disabledColor;

			// Copies three of the five minimum bets into GameConstants.
			GameConstants.SingleDeckMinBet = minBetSingleDeck;
			GameConstants.HighRollerDeckMinBet = minBetHighRoller;
			GameConstants.LuckyLadyDeckMinBet = minBetLuckyLadies;
		}

		[Header("Welcome Help Gesture")]
		public Image WelcomeGesture;
		
		private void Start()
		{
			AnalyticsController.instance.LogScreen("Lobby");
		}

		private void OnEnable()
		{
			// The handler is removed in OnDisable, so a disabled menu is not refreshed by syncs,
			// and re-enabling does not add it twice.
			SocialProfileManager.DatabaseSyncCallbackEvent += RefreshMenu;
			RefreshMenu();
		}

		private void OnDisable()
		{
			SocialProfileManager.DatabaseSyncCallbackEvent -= RefreshMenu;
		}

		public void RefreshMenu()
		{
			ShowHelpGesture();

			// A button turns on only when the balance is at least its minimum. For example, a
			// balance of 600 with the default minimums enables six-deck (100) and single-deck
			// (500), but not high roller (1000).
			int currPlayerBalance = GenericSingleton<PlayerManager>.Instance.PlayerBalance;

			buttonSixDeck.Interactable =  currPlayerBalance >= minBetSixDeck;
			buttonSingleDeck.Interactable = currPlayerBalance >= minBetSingleDeck;
			buttonHighRoller.Interactable = currPlayerBalance >= minBetHighRoller;
			buttonBigSpin.Interactable = currPlayerBalance >= minBetBigSpin;
			buttonLuckyLadies.Interactable = currPlayerBalance >= minBetLuckyLadies;

			// This must follow the balance checks, because the unlock step ANDs its result with
			// the interactable state set above.
			CheckUnlockablesForVariants();
		}

		/// <summary>
		/// Treats each variant's state from CheckReqState as the number of wins still needed, where
		/// zero or less means unlocked. The six-deck button has no requirement and keeps whatever
		/// the balance check set.
		/// </summary>
		protected void CheckUnlockablesForVariants()
		{
			int state = -1;

			state = GenericSingleton<UnlockablesController>.Instance.CheckReqState(UnlockablesController.UNLOCKTYPES.deck_1deck);
			UpdateButtonTextWinReq(UnlockablesController.UNLOCKTYPES.deck_1deck, buttonSingleDeck, state);

			state = GenericSingleton<UnlockablesController>.Instance.CheckReqState(UnlockablesController.UNLOCKTYPES.deck_highroller);
			UpdateButtonTextWinReq(UnlockablesController.UNLOCKTYPES.deck_highroller, buttonHighRoller, state);

			state = GenericSingleton<UnlockablesController>.Instance.CheckReqState(UnlockablesController.UNLOCKTYPES.deck_luckyladies);
			UpdateButtonTextWinReq(UnlockablesController.UNLOCKTYPES.deck_luckyladies, buttonLuckyLadies, state);

			state = GenericSingleton<UnlockablesController>.Instance.CheckReqState(UnlockablesController.UNLOCKTYPES.bigspin);
			UpdateButtonTextWinReq(UnlockablesController.UNLOCKTYPES.bigspin, buttonBigSpin, state);
		}

		/// <summary>
		/// A positive winsReq locks the button: its label is cleared, its disabled tint becomes
		/// _LockColor, it is forced non-interactable and the win-requirement text is shown.
		/// Otherwise it gets the unlocked string and the cached disabled tint, and keeps its
		/// balance-based state. For example, a balance of 600 with single deck needing 3 wins
		/// leaves that button off, showing the 3-win message.
		/// </summary>
		void UpdateButtonTextWinReq(UnlockablesController.UNLOCKTYPES type, MainMenuButton btn, int winsReq)
		{
			btn._ButtonText.GetComponent<TextMeshProUGUI>().text = winsReq <= 0 ?  GenericSingleton<UnlockablesController>.Instance.GetString(type, UnlockableData.string_type.unlocked) : string.Empty;
			ColorBlock cb = btn.Button.Button.colors;
			cb.disabledColor = winsReq <= 0 ? cachedDisabledColor : btn._LockColor;
			btn.Button.Button.colors = cb;

			btn.Interactable =  winsReq <= 0 && btn.Interactable;

			btn.UnlockText.text = string.Empty;
			btn._LockIcon.SetActive(false);

			if (winsReq > 0)
			{
				// Interactable was just forced false, so the icon shows whenever wins remain.
				btn._LockIcon.SetActive(!btn.Interactable);
				btn.UnlockText.text = GenericSingleton<UnlockablesController>.Instance.GetString(type, UnlockableData.string_type.winrequirements, winsReq);

			}

			// Toggling the button re-runs its enable callbacks so the changed color block and
			// texts take effect.
			btn._Button.SetActive(false);
			btn._Button.SetActive(true);

			// The computed unlock state is written back on every refresh.
			GenericSingleton<UnlockablesController>.Instance.SetUnlockState(type, winsReq <= 0);
		}

		/// <summary>
		/// Raises the loading screen and maps the id to an analytics name; lucky ladies and
		/// unlisted ids log an empty name. Ids from six-deck through lucky ladies store the variant
		/// and load build index 3. Otherwise, the big spin id loads index 2.
		/// </summary>
		public void LoadGameplay(int sceneID)
		{
			LoadingScreenUI.ShowLoadingScreenOnLoadingStartEvent.Invoke();
			string variantName = string.Empty;

			switch (sceneID)
			{
				case GameplayController.six_deck_id: variantName = "SixDeck"; break;
				case GameplayController.single_deck_id: variantName = "SingleDeck"; break;
				case GameplayController.highroller_deck_id: variantName = "HighRoller"; break;
				case GameplayController.bigspin_id: variantName = "BigSpin"; break;
				case GameplayController.luckyladies_deck_id: break;
			}

			AnalyticsController.instance.LogMenuEvent("Game Mode", variantName);

			if (sceneID >= GameplayController.six_deck_id && sceneID <= GameplayController.luckyladies_deck_id)
			{
				// The variant goes to player prefs once they are ready. Before that, it is kept in
				// a static PlayerManager field.
				if (PlayerPrefsManager.Ready)
				{
					PlayerPrefsManager.SetInt("BlackjackGameplay.CurrVariant", sceneID);
				}
				else
				{
					PlayerManager.BlackjackGameplay_CurrVariant = sceneID;
				}

				Singleton.Instance.LoadSceneAsync(3);
			}
			else if (sceneID == GameplayController.bigspin_id)
			{
				Singleton.Instance.LoadSceneAsync(2);
			}
			
			// Save runs for every id, including ids that load no scene.
			PlayerPrefsManager.Save();
		}

		public void OnButtonClick_Moregames()
		{
			AnalyticsController.instance.LogMenuEvent("Open Menu", "MoreGames");
		}

		protected void ShowHelpGesture()
		{
			// A refresh stops a sequence still running, with its tweens, before starting anew.
			StopAllCoroutines();
			DOTween.Kill(WelcomeGesture);
			DOTween.Kill(WelcomeGesture.transform);
			StartCoroutine(ShowHelpGestureSeq());
		}

		/// <summary>
		/// Resets the gesture to hidden, double size and inactive, then waits a second. It animates
		/// only for players who have not passed the tutorial: a 1s fade-in with a 0.5s shrink to
		/// normal size, a swing to x -100 and back, then to x 150 and back, and finally a fade-out
		/// while growing back to double size.
		/// </summary>
		protected IEnumerator ShowHelpGestureSeq()
		{
			WelcomeGesture.CrossFadeAlpha(0.0f, 0.0f, true);
			WelcomeGesture.rectTransform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
			WelcomeGesture.gameObject.SetActive(false);

			yield return new WaitForSeconds(1.0f);

			if (!GenericSingleton<PlayerManager>.Instance.IsTutorialPassed)
			{
				WelcomeGesture.DOFade(1.0f, 1.0f);
				
				((Transform)WelcomeGesture.rectTransform).DOScale(Vector3.one, 0.5f)
					.OnStart(()=>
					{
						// The object stays inactive until the scale tween actually starts.
						WelcomeGesture.gameObject.SetActive(true);
					})
					.OnComplete(()=>
					{
						((Transform)WelcomeGesture.transform).DOLocalMoveX(-100.0f, 0.75f).SetLoops(2, LoopType.Yoyo)
							.OnComplete(()=>
							{
								((Transform)WelcomeGesture.transform).DOLocalMoveX(150.0f, 0.75f).SetLoops(2, LoopType.Yoyo)
									.OnComplete(()=>
									{
										WelcomeGesture.DOFade(0.0f, 1.0f);
										((Transform)WelcomeGesture.transform).DOScale(new Vector3(2,2,1), 0.5f);
									});
							});
					});
			}
		}
	}
}
