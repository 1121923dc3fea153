/*
 * Collects shared constants: frame intervals in seconds for several rates, and static delegates
 * that return fixed bool, vector and rotation values for callers that take a Func instead of a
 * value.
 */
namespace GameBasic
{
    using UnityEngine;
    using System;

    public class ConstValue
    {
        /// <summary>
        /// Each value is one second divided by the rate in its name; the 24 and 30 entries are
        /// rounded, so 1/30 is stored as 0.033.
        /// </summary>
        public const float TIME_FPS_1 = 1.0f;
        public const float TIME_FPS_2 = 0.5f;
        public const float TIME_FPS_5 = 0.2f;
        public const float TIME_FPS_10 = 0.1f;
        public const float TIME_FPS_16 = 0.0625f;
        public const float TIME_FPS_24 = 0.042f;
        public const float TIME_FPS_30 = 0.033f;

        public ConstValue()
        {
        }

        public static float Zero()
        {
            return 0f;
        }
        public static Vector2 Zero2()
        {
            return Vector2.zero;
        }
        public static Vector3 Zero3()
        {
            return Vector3.zero;
        }


        public static Func<bool> TRUE = BoolFunc.TRUE;
        public static Func<bool> FALSE = BoolFunc.FALSE;

        public static Func<Vector2> ZERO2 = Zero2;
        public static Func<Vector3> ZERO = Zero3;
        public static Func<Vector2> ONE2 = () => Vector2.one;
        public static Func<Vector3> ONE = () => Vector3.one;
        public static Func<Quaternion> IDENTITY = () => Quaternion.identity;
    }
}
