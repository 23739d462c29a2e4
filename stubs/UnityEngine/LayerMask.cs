// Stand-in for UnityEngine.LayerMask (Unity engine, not rebuilt): the project's layer table is not read, so Unity's
// built-in layers keep their numbers and any other name gets the next free user layer (8..31), the same number for
// the rest of the process; names beyond 31 layers are unknown (-1).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly Dictionary<string, int> Layers = new Dictionary<string, int>
        {
            ["Default"] = 0,
            ["TransparentFX"] = 1,
            ["Ignore Raycast"] = 2,
            ["Water"] = 4,
            ["UI"] = 5
        };

        private static int _nextUserLayer = 8;

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            lock (Layers)
            {
                if (Layers.TryGetValue(layerName, out int layer))
                    return layer;
                if (_nextUserLayer > 31)
                    return -1;
                Layers[layerName] = _nextUserLayer;
                return _nextUserLayer++;
            }
        }
    }
}
