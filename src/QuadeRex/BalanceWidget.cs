/*
 * Shows the chip balance in a TextMeshPro label and flies a chip particle effect between two
 * points. Each enabled widget joins a static list and subscribes to BalanceManager events. Snap
 * and set events jump the label to CurrentBalance, while roll events count DisplayedBalance toward
 * a target once per frame in a coroutine. Every balance event calls Stop and StopAllCoroutines,
 * which cancels any running roll or chip flight.
 */
using DoozyUI;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

namespace QuadeRex
{
public class BalanceWidget : MonoBehaviour
{
    [SerializeField]
    private float RollUpSpeed = 100f;
    [SerializeField]
    private float RollUpTime = 0.5f;
    [SerializeField]
    private bool UseFixedRollUpTime = false;
    [SerializeField]
    private TextMeshProUGUI TextBalance;

    /// <summary>
    /// Value shown in the label. It is 0 until the first snap or set event, and a roll counts from
    /// it, not from the real balance.
    /// </summary>
    private int DisplayedBalance;

	#region HUD_Widget_Chips_Animation

    /// <summary>
    /// Widgets in enable order. GetActiveBalanceWidget returns the earliest-enabled one still
    /// enabled, or null when there is none.
    /// </summary>
    private static List<BalanceWidget> _balanceWidgets = new List<BalanceWidget>();

    [Header("HUD Widget Chips Animation")]
    public Transform DefaultSourcePosition;
    public Transform DefaultDestinationPosition;

    public UIEffect ChipEffect;
    public float AnimationTime;

    protected Vector3 fromPos;
    protected Vector3 toPos;
    
    #endregion

    public static BalanceWidget GetActiveBalanceWidget()
    {
      if (_balanceWidgets.Count > 0)
        return _balanceWidgets[0];
      
      return null;
    }

    public static BalanceWidget[] GetActiveBalanceWidgets()
    {
      return _balanceWidgets.ToArray();
    }

    private void OnEnable()
    {
      _balanceWidgets.Add(this);
      BalanceManager.SnapUpdateBalance += OnSnapUpdateBalance;
      BalanceManager.RollUpdateBalance += OnRollUpdateBalance;
      BalanceManager.BalanceSet += OnSnapUpdateBalance;
    }

    private void OnDisable()
    {


      Stop();
      StopAllCoroutines();
      _balanceWidgets.Remove(this);
      BalanceManager.SnapUpdateBalance -= OnSnapUpdateBalance;
      BalanceManager.RollUpdateBalance -= OnRollUpdateBalance;
      BalanceManager.BalanceSet -= OnSnapUpdateBalance;
    }

    private void OnDestroy()
    {
      _balanceWidgets.Remove(this);
    }

    private string FormatBalance(int value)
    {
      string bal = string.Format("{0:N0}", value);
      return bal;
    }

    

    private void UpdateBalance(int amount)
    {
      if (TextBalance != null)
      {
        TextBalance.SetText(amount.ToScoringFormatNoK());
      }
    }

    /// <summary>
    /// Sets the Balance to the New Value instantly
    /// </summary>
    /// <param name="modification"></param>
    private void OnSnapUpdateBalance(int modification)
    {
      Stop();
      StopAllCoroutines();
      DisplayedBalance = BalanceManager.CurrentBalance;
      UpdateBalance(DisplayedBalance);
    }

    private void OnRollUpdateBalance(int modification)
    {
      Stop();
      StopAllCoroutines();
      // If a roll was interrupted, DisplayedBalance is part way, so the new roll counts from
      // there; the last step of RollUpBalance snaps to CurrentBalance anyway.
      StartCoroutine(RollUpBalance(DisplayedBalance, modification));
    }

    private IEnumerator RollUpBalance(int startingBalance, int modification)
    {
      // For example, 300 chips with a 1/60 s smoothed frame and a RollUpTime of 0.5 give a
      // fixed-time speed of 300 / (60 × 0.5) = 10 chips a frame, about 30 frames in all. The
      // computed speed stays in RollUpSpeed.
      int targetBalance = startingBalance + modification;

      // Calculate the speed of the score rollup text if a fixed value is being used
      if (UseFixedRollUpTime)
        RollUpSpeed = (modification / ((1 / Time.smoothDeltaTime) * RollUpTime));

      // The sign of modification picks the direction, and overshoot ends the loop: 10-chip steps
      // from 0 toward 25 stop at 30.
      while (modification > 0 ? DisplayedBalance < targetBalance : DisplayedBalance > targetBalance)
      {
        // Roll the text up, so that we get the nice scrolling effect; a speed below one chip a
        // frame still moves one.
        DisplayedBalance += Mathf.CeilToInt(RollUpSpeed);

        // Update the text area
        UpdateBalance(DisplayedBalance);

        yield return null;
      }

      // Set the current shown value to the balance value, a fail safe incase it doesn't actually end on target.
      DisplayedBalance = BalanceManager.CurrentBalance;

      // Update the text area
      UpdateBalance(DisplayedBalance);
    }

    public void OnPlayerAwardedChips(int chipsAwarded, Transform start, Transform end)
    {
      // Only positive awards animate, and a null start or end falls back to the default
      // transforms.
      if (chipsAwarded > 0)
        Play(start != null ? start : DefaultSourcePosition, end != null ? end : DefaultDestinationPosition);
    }

    public void Play(Transform source, Transform destination)
    {
      Stop();
      SetPositions(source, destination);
      StartCoroutine(AnimateChip(ChipEffect.GetComponent<RectTransform>(), AnimationTime));
    }

    private IEnumerator AnimateChip(RectTransform chip, float duration)
    {
      ChipEffect.targetParticleSystem.Play(true);
      chip.position = fromPos;
      Vector3 offsetStartPosition = chip.position;
      Vector3 directionVec = toPos - offsetStartPosition;
      float progress = 0;
      float time = 0f;
      
      while(true)
      {
        time += Time.deltaTime;
        // Once time reaches AnimationTime the loop ends before moving the chip, and an
        // AnimationTime of 0 or less ends it on the first frame.
        if (time >= AnimationTime)
          break;
        // CalculateProgress maps the elapsed fraction t to 1 − (t − 1)², an ease-out: t = 0.5
        // covers 0.75 of the distance and t = 1 all of it.
        progress = CalculateProgress(time / AnimationTime);
        chip.position = offsetStartPosition + ScaleVector(directionVec, progress);
        yield return null;
      }
      ChipEffect.targetParticleSystem.Stop(true);
    }

    public void Stop()
    {
      ChipEffect.targetParticleSystem.Stop(true);
      ChipEffect.transform.position = Vector3.zero;
    }

    private Vector3 ScaleVector(Vector3 vec, float scalar)
    {
      vec.x *= scalar;
      vec.y *= scalar;
      vec.z *= scalar;
      return vec;
    }

    private float CalculateProgress(float input)
    {
      return (float)(1 - Math.Abs(Math.Pow((input - 1), 2)));
    }

    protected void SetPositions(Transform fromTrans, Transform toTrans)
    {
      fromPos = fromTrans.position;
      toPos = toTrans.position;
    }
}
}
