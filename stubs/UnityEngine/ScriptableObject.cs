// Stand-in for UnityEngine.ScriptableObject (Unity engine, not rebuilt): a data asset.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Named after its type, then given serialized placeholders.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            asset.name = type.Name;
            Serialization.FillAsset(asset);
            return asset;
        }
    }
}
