/*
 * Shows the player's profile panel. Login, database-sync and login-cancel events from
 * SocialProfileManager refresh it for the object's whole lifetime. The show animation and logout
 * listeners are attached only while it is enabled. RefreshUI switches between logged-in and
 * logged-out layouts and fills the stats from PlayerManager. RefreshOnlineUserData asks the social
 * service for the picture and name, which arrive through callbacks.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DoozyUI;

namespace QuadeRex
{
	public class ProfileUI : BaseUI
	{
		[SerializeField]
		private UIButton buttonLogin;
		
		[SerializeField]
		private UIButton buttonLogout;
		
		[SerializeField]
		private TextMeshProUGUI textUsername;
		
		[SerializeField]
		private RawImage imageUser;
		
		[SerializeField]
		private RawImage defaultimageUser;
		
		[SerializeField]
		private TextMeshProUGUI textWins;
		
		[SerializeField]
		private TextMeshProUGUI textLosses;
		
		[SerializeField]
		private TextMeshProUGUI textBlackjacks;
		
		[SerializeField]
		private TextMeshProUGUI textWinnings;

		protected override void Awake()
		{
			base.Awake();

			// Subscribed in Awake and removed in OnDestroy.
			SocialProfileManager.LoginCallbackEvent += RefreshOnlineUserData;
			SocialProfileManager.DatabaseSyncCallbackEvent += RefreshLoggedUI;
			SocialProfileManager.loginCancelCallbackEvent += RefreshUI;
		}

		private void OnDestroy()
		{
			SocialProfileManager.LoginCallbackEvent -= RefreshOnlineUserData;
			SocialProfileManager.DatabaseSyncCallbackEvent -= RefreshLoggedUI;
			SocialProfileManager.loginCancelCallbackEvent -= RefreshUI;
		}

		private void OnEnable()
		{
			// Paired with RemoveListener in OnDisable, so enabling the panel repeatedly does not
			// stack handlers.
			myUIElement.OnInAnimationsStart.AddListener(RefreshUI);
			buttonLogout.OnClick.AddListener(Logout);
		}

		private void OnDisable()
		{
			myUIElement.OnInAnimationsStart.RemoveListener(RefreshUI);
			buttonLogout.OnClick.RemoveListener(Logout);
		}

		public void RefreshUI()
		{
			Debug.Log("ProfileUI::RefreshUI");
			
			if (GenericSingleton<PlayerManager>.Instance.IsLoggedIn)
			{
				buttonLogin.gameObject.SetActive(false);
				buttonLogout.gameObject.SetActive(true);
				
				defaultimageUser.gameObject.SetActive(false);

				// This is requested before the local name is written below. If the name query
				// answers later, its name replaces the local one.
				RefreshOnlineUserData();
			}
			else
			{
				buttonLogin.gameObject.SetActive(true);
				buttonLogout.gameObject.SetActive(false);
				
				defaultimageUser.gameObject.SetActive(true);
			}
			
			textUsername.text = GenericSingleton<PlayerManager>.Instance.UserName;	
			textWins.SetText(GenericSingleton<PlayerManager>.Instance.TotalWins.ToScoringFormat());
			textLosses.SetText(GenericSingleton<PlayerManager>.Instance.TotalLosses.ToScoringFormat());
			textBlackjacks.SetText(GenericSingleton<PlayerManager>.Instance.TotalBlackjacks.ToScoringFormat());
			textWinnings.SetText("$" + GenericSingleton<PlayerManager>.Instance.TotalWinnings.ToScoringFormatNoK());
		}

		public void RefreshLoggedUI()
		{
			RefreshUI();
			RefreshOnlineUserData();
		}

		/// <summary>
		/// Both results arrive through callbacks, and each overwrites the image or name whenever it
		/// comes.
		/// </summary>
		protected void RefreshOnlineUserData()
		{
			SocialProfileManager.Instance.GetProfileImageQuery((t)=>
			{
				imageUser.texture = t;
			});

			SocialProfileManager.Instance.GetUserNameQuery((n)=>
			{
				textUsername.text = n;
			});
		}

		public void Logout()
		{
			Debug.Log("ProfileUI::Logout");
			
			GenericSingleton<PlayerManager>.Instance.SocialLogout();
			
			AnalyticsController.instance.LogMenuEvent("Logout", "PlayerProfile");
		}

		public void OnButtonClose_Click()
		{
			AnalyticsController.instance.LogMenuEvent("Close Menu", "PlayerProfile");
		}
	}
}
