using System;
using UnityEngine;

// This class needs to reflect the JSON.
// Please see associated JSON file for more details.

namespace QuadeRex
{
	/// <summary>
	/// Versions below zero are invalid, so the default of -1 makes a missing version fail
	/// validation.
	/// </summary>
	[Serializable]
	public class MoreGamesModel
	{
		public MoreGamesData[] MoreGamesList;

		[SerializeField]
		private int version = -1;
		public int Version { get { return version; } }

		/// <summary>
		/// instantiates this MoreGamesModel object using the data specified in a json string.<para>
		/// Will also attempt to Validate this object against the settings specified <seealso cref="Validate"/>
		/// </para>
		/// </summary>
		public MoreGamesModel(string Json)
		{
			// make sure defaults are set to guarantee validation failure
			version = -1;
			// Cleared so that JSON without a list fails validation instead of keeping old entries.
			MoreGamesList = null;

			// overwrite the missing values
			JsonUtility.FromJsonOverwrite(Json, this);

			// A missing or empty list is left for Validate to report.
			if (MoreGamesList != null && MoreGamesList.Length > 0 && !MoreGamesList[0].IsFromResource)
				Debug.LogError(JsonUtility.ToJson(MoreGamesList[0]));

			// make sure json version and object version agree
			if (!Validate()) throw new Exception(string.Format("MoreGamesModel: Bad Json : {0}", Json));
		}

		/// <summary>
		/// instantiates this MoreGamesModel object using the data specified in a TextAsset's Text string.<para>
		/// Will also attempt to Validate this object against the settings specified <seealso cref="Validate"/>
		/// </para>
		/// </summary>
		public MoreGamesModel(TextAsset Json) : this(Json.text) { }

		/// <summary>
		/// checks the data in this object is considered valid.
		/// </summary>
		/// <returns>Returns whether things look right.</returns>
		public bool Validate()
		{
			// Every check runs, even after one fails, so all problems are logged in a single pass.
			bool ok = true;
			if (version < 0)
			{
				Debug.LogErrorFormat("MoreGamesModel.Validate: Json Version is invalid ({0})", version);
				ok = false;
			}

			if (MoreGamesList != null && MoreGamesList.Length > 0)
				foreach (var each in MoreGamesList)
					ok &= each.Validate();
			else
			{
				Debug.LogError("MoreGamesModel.Validate: MoreGamesList is missing or contains no entries");
				ok = false;
			}

			return ok;
		}
	}

	[Serializable]
	public class MoreGamesData
	{
		[SerializeField]
		private bool iconFromResourceFolder;
		public bool IsFromResource
		{
			get { return iconFromResourceFolder; }
			set { iconFromResourceFolder = value; }
		}

		[SerializeField]
		private string iconUrl;
		public string ImageURL { get { return iconUrl; } }

		[SerializeField]
		private string gameName;
		public string GameName { get { return gameName; } }

		[SerializeField]
		private string gameDescription;
		public string GameDescription { get { return gameDescription; } }

		[SerializeField]
		private string gameUrl;
		public string GameURL { get { return gameUrl; } }

		/// <summary>
		/// Icon URL, name and game URL are required. A missing description only logs a warning.
		/// </summary>
		public  bool  Validate()
		{
			bool ok = true;
			if (string.IsNullOrEmpty(iconUrl))
			{
				Debug.LogError("MoreGamesData.Validate: missing icon URL");
				ok = false;
			}
			if (string.IsNullOrEmpty(gameName))
			{
				Debug.LogError("MoreGamesData.Validate: missing game name");
				ok = false;
			}
			if (string.IsNullOrEmpty(gameDescription))
			{
				Debug.LogWarningFormat("MoreGamesData.Validate: missing game description for game '{0}'", gameName);
			}
			if (string.IsNullOrEmpty(gameUrl))
			{
				Debug.LogError("MoreGamesData.Validate: missing missing game url");
				ok = false;
			}
			return ok;
		}
	}
}
