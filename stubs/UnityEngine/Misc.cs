// Stand-in for the rest of the Unity engine the game calls: PlayerPrefs (kept in memory), Debug.Log
// (to standard output), Animator (keeps the values it is given), Sprite, and the attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out var v) ? (string)v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> _values = new Dictionary<int, object>();
        private float _normalizedTime;
        /// <summary>
        /// Unity's hash is stable across runs; string.GetHashCode here may change between
        /// processes.
        /// </summary>
        public static int StringToHash(string name) => name.GetHashCode();
        public void SetBool(int id, bool value) => _values[id] = value;
        public void SetFloat(int id, float value) => _values[id] = value;
        public void ForceStateNormalizedTime(float normalizedTime) => _normalizedTime = normalizedTime;
    }

    public class Sprite : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }
}
