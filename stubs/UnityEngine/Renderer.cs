// Stand-in for UnityEngine.Renderer (Unity engine, not rebuilt): holds its materials. sharedMaterial(s) are the
// assets themselves; material(s) first give this renderer its own copies, as Unity does. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Starts with one default material; material and materials replace each shared material with
    /// its own copy, suffixed " (Instance)", only once, so later reads return that copy.
    /// </summary>
    public class Renderer : Component
    {
        private Material[] _materials = { new Material { name = "Default-Material" } };
        [System.NonSerialized] private readonly HashSet<Material> _instances = new HashSet<Material>(ReferenceEqualityComparer.Instance);

        public int lightmapIndex { get; set; } = -1;

        public Material sharedMaterial => _materials.Length > 0 ? _materials[0] : null;

        public Material[] sharedMaterials
        {
            get => (Material[])_materials.Clone();
            set => _materials = value == null ? new Material[0] : (Material[])value.Clone();
        }

        public Material material => _materials.Length > 0 ? Instance(0) : null;

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < _materials.Length; i++)
                    Instance(i);
                return (Material[])_materials.Clone();
            }
            set => sharedMaterials = value;
        }

        private Material Instance(int index)
        {
            Material shared = _materials[index];
            if (IsNull(shared) || _instances.Contains(shared))
                return shared;
            var copy = (Material)shared.CloneAsset();
            copy.name = shared.name + " (Instance)";
            _instances.Add(copy);
            _materials[index] = copy;
            return copy;
        }
    }
}
