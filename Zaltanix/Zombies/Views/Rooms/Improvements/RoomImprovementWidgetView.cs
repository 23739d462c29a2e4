/*
 * Shows one room improvement as a clickable button with its name and next level. Awake wires the
 * button to whatever click callback is current. The template comes either from the shown model or
 * from SetRoomImprovementStaticModel, so a widget can describe an improvement the room does not
 * have yet. Clean drops the callback, room and template before the base cleanup.
 */
using System;
using TMPro;
using UnityEngine.UI;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Model.Rooms.Improvements;

namespace Zaltanix.Zombies.Views.Rooms.Improvements
{
    public class RoomImprovementWidgetView : View<RoomImprovement>
    {
        public Button button;
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI levelLabel;

        private Action<RoomImprovementWidgetView> _onClick;

        public RoomModel Room { get; set; }
        public RoomImprovementStaticModel StaticModel { get; private set; }
        public int Index { get; private set; }

        private void Awake()
        {
            // The lambda reads _onClick at click time, so SetClickCallback can change it later
            // without adding listeners.
            button.onClick.AddListener(() => _onClick(this));
        }

        protected override void Show(RoomImprovement model)
        {
            // Showing a model replaces any template set earlier with the model's own.
            StaticModel = model.Template;
        }

        public override void Clean()
        {
            _onClick = null;
            Room = null;
            StaticModel = null;
            base.Clean();
        }

        public void SetIndex(int index)
        {
            Index = index;
        }

        public void SetClickCallback(Action<RoomImprovementWidgetView> onClick)
        {
            _onClick = onClick;
        }

        public void SetRoomImprovementStaticModel(RoomImprovementStaticModel template)
        {
            StaticModel = template;
        }

        public void Enable()
        {
            // Needs StaticModel, from Show or SetRoomImprovementStaticModel, before it runs.
            nameLabel.text = StaticModel.name;
            // Levels display one-based, e.g. Level 0 shows "1"; with no model the label shows "-".
            levelLabel.text = Model == null ? "-" : (Model.Level + 1).ToString();
            button.interactable = true;
        }
    }
}
