/*
 * Holds a serializable float range; the constructor sorts its two arguments, so new MinMax(5, 2)
 * gives Min 2 and Max 5.
 */
using System;
using UnityEngine;
namespace ChickenRoad.Const
{
    [Serializable]
    public class MinMax
    {
        [SerializeField] private float _min;
        [SerializeField] private float _max;

        public MinMax(float v1, float v2)
        {
            _min = Math.Min(v1, v2);
            _max = Math.Max(v1, v2);
        }

        public float Min => _min;
        public float Max => _max;

        public override string ToString()
        {
            return "MinMax : " + _min + ":" + _max;
        }
    }
}
