/*
 * Rate-limits ad breaks: ShowIntervalAd fires AdManager.ShowAdBreak only after AdInterval
 * game-time seconds have passed since the last reset, and a negative interval disables them.
 */
using UnityEngine;

namespace QuadeRex
{
public static class IntervalAdController
{
  private static float LastAdTime = 0;
  public static float AdInterval = 300; // seconds

  public static bool ShowIntervalAd()
  {
    if (AdInterval < 0)
      return false;

    if ((Time.time - LastAdTime) >= AdInterval)
    {
      ResetAdTime();
      AdManager.ShowAdBreak?.Invoke();
      return true;
    }
    return false;
  }

  public static void ResetAdTime()
  {
    LastAdTime = Time.time;
  }
}
}
