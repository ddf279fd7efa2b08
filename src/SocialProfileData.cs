/*
 * Bundles a player's balance, result counters and onboarding flags as public int fields, which
 * JsonUtility serializes; the constructor fills every field from its arguments.
 */
using System;
using UnityEngine;

[Serializable]
public class SocialProfileData
{
	public int PlayerBalance;	
	public int TotalBJ;
	public int TotalWinnings;
	public int TotalWins;
	public int TotalLoss;
	public int FirstTimeUser;
	public int TutorialPassed;
	public int AcceptedTerms;

	public SocialProfileData(int PlayerBalance,int TotalBJ,int TotalWinnings,int TotalWins,int TotalLoss,int FirstTimeUser,int TutorialPassed, int AcceptedTerms)
	{
		this.PlayerBalance = PlayerBalance;
		this.TotalBJ = TotalBJ;
		this.TotalWinnings = TotalWinnings;
		this.TotalWins = TotalWins;
		this.TotalLoss = TotalLoss;
		this.FirstTimeUser = FirstTimeUser;
		this.TutorialPassed = TutorialPassed;
		this.AcceptedTerms = AcceptedTerms;
	}
	
	/// <summary>
	/// Output keys match the public field names, since JsonUtility writes serializable public
	/// fields.
	/// </summary>
	public string ReturnJSON()
	{
		return JsonUtility.ToJson(this);
	}
}
