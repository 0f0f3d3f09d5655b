// Stand-in for UnityEngine.SceneManagement: a scene is built by the builder the start registers
// under its name. As in Unity, a load takes effect at the start of the next frame: the objects
// there are destroyed, the builder makes the new ones, and then they are woken.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
        private static string _active, _pending;
        private static bool _unload;

        public static void Register(string name, Action builder) => Builders[name] = builder;
        public static void LoadScene(string name) => _pending = name;
        public static Scene GetActiveScene() => new Scene { name = _active };
        public static void UnloadSceneAsync(Scene scene) => _unload = scene.name == _active;

        internal static void LoadPending()
        {
            if (_unload || _pending != null)
            {
                foreach (var go in GameObject.all.Where(g => g.transform.parent == null).ToList())
                {
                    Object.Destroy(go);
                }
                _unload = false;
            }
            if (_pending == null)
            {
                return;
            }
            _active = _pending;
            _pending = null;
            Loop.loading = true;
            Builders[_active]();
            Loop.loading = false;
            foreach (var go in GameObject.all.Where(g => g.transform.parent == null).ToList())
            {
                Loop.Wake(go);
            }
        }
    }
}
