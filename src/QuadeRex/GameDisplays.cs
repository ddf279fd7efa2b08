/*
 * Toggles the visibility of the place-bets prompt object.
 */
using UnityEngine;

namespace QuadeRex
{
public class GameDisplays : MonoBehaviour
{
  [SerializeField]
  private GameObject TextPlaceBets;

  public void ShowPlaceBets(bool show){
    TextPlaceBets.SetActive(show);
  }
}
}
