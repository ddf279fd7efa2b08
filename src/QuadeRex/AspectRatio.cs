using UnityEngine;

namespace QuadeRex
{
    public static class AspectRatio
    {
        /// <summary>
        /// The screen size reduced by its greatest common divisor: 1920x1080 gives (16, 9).
        /// </summary>
        public static Vector2 GetAspectRatio(int width, int height)
        {
            int a = width;
            int b = height;
            while (b != 0)
            {
                int r = a % b;
                a = b;
                b = r;
            }
            if (a == 0)
                return Vector2.zero;
            return new Vector2(width / a, height / a);
        }
    }
}
