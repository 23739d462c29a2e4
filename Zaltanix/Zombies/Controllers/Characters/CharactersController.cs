/*
 * Records every character view it provides, so FindView can match one by model reference and
 * FreeView can clean it and return it to the pool.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Utils.Data;
using Zaltanix.Zombies.Views.Characters;

namespace Zaltanix.Zombies.Controllers.Characters
{
    // Shows characters with views taken from a pool by type: the prefab of the character's template, else the plain "Character".
    public class CharactersController : MonoBehaviour
    {
        public PoolByType pool;

        private readonly List<CharacterView> _shown = new List<CharacterView>();

        public CharacterView FindView(Character model)
        {
            // Matches the model by reference and returns null when the model has no shown view,
            // which FreeView treats as nothing to do.
            return _shown.FirstOrDefault(v => v.Model == model);
        }

        public CharacterView Show(Character model, Transform parent)
        {
            string type = pool.prefabs.Exists(entry => entry.type == model.Template.id) ? model.Template.id : "Character";
            CharacterView view = pool.Provide(type).GetComponent<CharacterView>();
            // Passing false keeps the pooled view's local transform under the new parent.
            view.transform.SetParent(parent, false);
            view.UpdateView(model);
            _shown.Add(view);
            return view;
        }

        public void FreeView(Character model)
        {
            CharacterView view = FindView(model);
            if (view == null)
                return;
            view.Clean();
            pool.Free(view.gameObject);
            _shown.Remove(view);
        }
    }
}
