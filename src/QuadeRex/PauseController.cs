using UnityEngine;


namespace QuadeRex
{
  public class PauseController : MonoBehaviour
  {
    public GameManager thisGameController;

    public void OnPause()
    {
      OnPauseEvent(true);


    }

    public void OnUnpause()
    {
      OnPauseEvent(false);


    }

    /// <summary>
    /// The order matters: the override flag is re-enabled before unpausing and cleared only after
    /// pausing, so the pause is not overridden at once.
    /// </summary>
    protected void OnPauseEvent(bool isPause)
    {
      Debug.Log("OnPauseEvent in Unity ::" + isPause);

      if (!isPause)
        GameManager.Instance.allowTimeOverride = true; // allow time override when leaving pause, incase it was pause by the Story Event System

      GameManager.Instance.PauseGame(isPause); // In your game it should pause your game when active

      if (isPause)
        GameManager.Instance.allowTimeOverride = false; // if we pause, then disable timeOverride since we want to keep the game paused
    }



  }
}
