using System;

namespace QuadeRex
{
    /// <summary>
    /// Raised by WheelSpinner when a spin of the prize wheel stops, with the wedge's prize.
    /// </summary>
    public static class BonusWheel
    {
        public static Action<WheelSpinner.SpinResultData> OnSpinComplete;
    }
}
