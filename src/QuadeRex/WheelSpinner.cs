using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;

namespace QuadeRex
{
    /// <summary>
    /// Turns the prize wheel. Each spin reads the WheelConfig (the remote config by the asset's
    /// name, else the bundled text), picks a wedge by chance, turns the wheel for the summed
    /// durations of the config's animation steps (milliseconds) and lands it on that wedge.
    /// </summary>
    public class WheelSpinner : MonoBehaviour
    {
        public class SpinResultData
        {
            public int WinAmount;
        }

        [SerializeField] private TextAsset wheelConfig;

        /// <summary>
        /// The turning disc; wedge i sits under the pointer at a z rotation of i * 360 / wedges.
        /// </summary>
        [SerializeField] private Transform wheel;

        [SerializeField] private int fullTurns = 5;

        public void Spin(Action<SpinResultData> onSpinDone = null)
        {
            GenericSingleton<ConfigManager>.Instance.GetConfig(wheelConfig.name, ConfigManager.EXTENSION.JSON, (config) =>
            {
                if (config == null)
                {
                    config = wheelConfig.text;
                }
                SpinWith(JsonUtility.FromJson<WheelConfig>(config), onSpinDone);
            }, () =>
            {
                SpinWith(JsonUtility.FromJson<WheelConfig>(wheelConfig.text), onSpinDone);
            });
        }

        /// <summary>
        /// The index of a wedge drawn with probability chance / sum of all chances.
        /// </summary>
        public static int PickWedge(WedgeData[] wedges)
        {
            float total = 0f;
            foreach (WedgeData w in wedges)
                total += w.chance;

            float roll = Random.Range(0f, total);
            for (int i = 0; i < wedges.Length; i++)
            {
                roll -= wedges[i].chance;
                if (roll < 0f)
                    return i;
            }
            // A roll of exactly the total lands on the last wedge that can be picked.
            for (int i = wedges.Length - 1; i > 0; i--)
                if (wedges[i].chance > 0f)
                    return i;
            return 0;
        }

        private void SpinWith(WheelConfig config, Action<SpinResultData> onSpinDone)
        {
            int index = PickWedge(config.wedges);
            SpinResultData result = new SpinResultData { WinAmount = config.wedges[index].prize };

            int duration = 0;
            bool clockwise = true;
            foreach (AnimationStep step in config.animation)
            {
                duration += step.duration;
                clockwise = step.clockwise;
            }

            float wedgeAngle = index * 360f / config.wedges.Length;
            float turns = (clockwise ? -360f : 360f) * fullTurns;
            wheel.DORotate(new Vector3(0f, 0f, wedgeAngle + turns), duration / 1000f, RotateMode.FastBeyond360).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                if (onSpinDone != null)
                    onSpinDone(result);
                if (BonusWheel.OnSpinComplete != null)
                    BonusWheel.OnSpinComplete(result);
            });
        }
    }
}
