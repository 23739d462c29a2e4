using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zaltanix.Zombies.Model.Characters;
using Zaltanix.Zombies.Views.Characters;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Characters
{
    // Shows characters with views taken from a pool of the character prefab.
    public class CharactersController : MonoBehaviour
    {
        public CharacterView prefab;

        [Inject] private DiContainer _container;

        private readonly List<CharacterView> _shown = new List<CharacterView>();
        private readonly Stack<CharacterView> _free = new Stack<CharacterView>();

        public CharacterView FindView(Character model)
        {
            return _shown.FirstOrDefault(v => v.Model == model);
        }

        public CharacterView Show(Character model, Transform parent)
        {
            CharacterView view = _free.Count > 0 ? _free.Pop() : _container.InstantiatePrefab(prefab, transform).GetComponent<CharacterView>();
            view.transform.SetParent(parent, false);
            view.gameObject.SetActive(true);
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
            view.gameObject.SetActive(false);
            view.transform.SetParent(transform, false);
            _shown.Remove(view);
            _free.Push(view);
        }
    }
}
