/*
 * Apply gives each renderer the lightmap index at the same position; the index list must be at
 * least as long as the renderer list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Lightmaping
{
    public class PrefabLightmapData : MonoBehaviour
    {
        public List<Renderer> renderers;
        public List<int> lightmapIndices;

        public void Apply()
        {
            for (int i = 0; i < renderers.Count; i++)
                renderers[i].lightmapIndex = lightmapIndices[i];
        }
    }
}
