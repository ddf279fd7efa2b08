/*
 * Holds service URLs as fields editable on the asset, plus a config folder path under streaming
 * assets that is rebuilt when the asset is enabled.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "SocialSettings",menuName = "SocialSettings/SocialSettings")]
public class SocialSettings : ScriptableObject 
{
	/// <summary>
	/// Runs when the asset loads, overwriting any serialized value, so the path ends with a slash
	/// under the platform's configs subfolder.
	/// </summary>
	private void OnEnable()
	{
		STREAMINGASSETSCONFIGFOLDER = Application.streamingAssetsPath + "/" + AssetBundles.Utility.GetPlatformName() + "/configs/";
  }

	[TextArea]
	public string FIREBASEDBURL = string.Empty;  

	[TextArea]
	public string GAMECONSTANTSURL = string.Empty;

  [TextArea]
	public string BUSTOUTWHEELURL = string.Empty;

  [TextArea]
	public string BONUSWHEELURL = string.Empty;
    
  [TextArea]
	public string MOREGAMESURL = string.Empty;

  [TextArea]
	public string DAILYBONUSURL = string.Empty;
	
	[TextArea]
	public string UNLOCKABLESCONFIGURL = string.Empty;

  [HideInInspector]
  public string STREAMINGASSETSCONFIGFOLDER = string.Empty;
}
