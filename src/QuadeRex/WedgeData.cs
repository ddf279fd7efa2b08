using System;

namespace QuadeRex
{
    /// <summary>
    /// One wedge of a WheelConfig: the chips it awards and its chance of being picked, weighed
    /// against the other wedges' chances.
    /// </summary>
    [Serializable]
    public struct WedgeData
    {
        public int prize;
        public float chance;
    }
}
