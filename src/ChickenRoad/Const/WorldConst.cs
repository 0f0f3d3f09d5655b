/*
 * Holds a static list of vehicle names, shared without needing an instance.
 */
using Boo.Lang;
using UnityEngine;

namespace ChickenRoad.Const
{
    public class WorldConst : MonoBehaviour
    {
		public static readonly List<string> CarsList = new List<string> {"car-blue", "car-green", "bus-blue", "bus-white", "bus-red", "tuk-tuk", "truck"};
    }
}
