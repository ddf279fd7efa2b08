using System;
using UnityEngine;

namespace QuadeRex
{
    /// <summary>
    /// A ScaleListGrid setting: the scale and anchored position the grid takes on screens of this
    /// reduced aspect ratio (e.g. 16 by 9).
    /// </summary>
    [Serializable]
    public class ScaleObject
    {
        public int AspectWidth;
        public int AspectHeight;
        public Vector3 GridScale;
        public Vector2 GridPosition;
    }
}
