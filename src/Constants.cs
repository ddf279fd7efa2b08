using UnityEngine;

/// <summary>
/// Layout values in UI local units. Sizes and positions grow linearly with card count: two added
/// cards widen the hand background to 170 + 2 × 25 = 220 and move the total display to X = 25 + 2 ×
/// 25 = 75.
/// </summary>
public static class Constants
{
  public const int DEALERCARDSCHILDSHIFT =  1;
  public const int PLAYERCARDSCHILDSHIFT =  2;

  /// <summary>The start size of active hand transparent background.</summary>
  public const float ACTIVEHANDBACKGROUNDSTARTSIZE = 170.0f;
  /// <summary>How much size increased for each card added.</summary>
  public const float ACTIVEHANDBACKGROUNDDELTASIZE = 25.0f;

  /// <summary>The start X localPosition of total text display.</summary>
  public const float TOTALDISPLAYSTARTXPOS = 25.0f;
  /// <summary>How much X local position of total hand display shifted for each card in the hand.</summary>
  public const float TOTALDISPLAYSHIFTXPOS = 25.0f;
  /// <summary>The start Y localPosition of total text display.</summary>
  public const float TOTALDISPLAYSTARTYPOS = 85.0f;
  /// <summary>The start Y localPosition of dealer total text display. Also applicable for other splitted hands</summary>
  public const float TOTALDISPLAYSTARTYPOSDEALER = 85f;

  /// <summary>The start X local position of result text during player's animation.</summary>
  public const float RESULTSTARTXPOS = -40f;

  /// <summary>Y value which is sufficietly outside of visible screen.</summary>
  public const float YPOSOFFUPPERSCREEN = 500.0f;

  public const int SPRITEIDLOSE = 13;
  public const int SPRITEIDWIN = 16;

  public static Vector3 SHIFTFORLASTCARD = new Vector3(0.0f,0.13f,0.0f);
}
