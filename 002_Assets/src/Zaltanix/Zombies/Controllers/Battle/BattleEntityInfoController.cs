using UnityEngine;
using Zaltanix.Zombies.Model.Combat;
using Zaltanix.Zombies.Views.Combat;
using Zenject;

namespace Zaltanix.Zombies.Controllers.Battle
{
    public class BattleEntityInfoController : MonoBehaviour
    {
        public BattleEntityInfoView prefab;

        [Inject] private DiContainer _container;

        public BattleEntityInfoView Show(BattleEntityInfo info)
        {
            BattleEntityInfoView view = _container.InstantiatePrefabForComponent<BattleEntityInfoView>(prefab, transform);
            view.UpdateView(info);
            return view;
        }
    }
}
