// Stand-in for UnityEngine.SceneManagement.Scene (Unity engine, not rebuilt): scene files are not written, so a
// scene is a name and the objects created while it is the active scene.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int handle;

        public string name { get; internal set; }
        public bool IsValid() => handle != 0;

        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return EngineLoop.AllGameObjects().Where(go => go.transform.parent == null && go.ownerScene.handle == h).ToArray();
        }

        public override bool Equals(object other) => other is Scene s && s.handle == handle;
        public override int GetHashCode() => handle;
    }
}
