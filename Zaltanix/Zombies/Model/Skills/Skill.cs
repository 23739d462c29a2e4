/*
 * Skill data with name and description keys, numeric values and an optional targeted room;
 * GetFinalValue returns the raw value at the index. AssociateTo finds the view's ISkillPerformer,
 * initialises it as a Zenject IInitializable, then calls Setup; the component must implement both
 * interfaces, or the cast throws.
 */
using Zaltanix.Zombies.Model.Rooms;
using Zaltanix.Zombies.Views.Characters;

namespace Zaltanix.Zombies.Model.Skills
{
    public class Skill
    {
        public string Id { get; set; }
        public string NameKey { get; set; }
        public string DescriptionKey { get; set; }
        public float[] Values { get; set; }
        public RoomModel TargettedRoom { get; set; }

        public float GetFinalValue(int index)
        {
            return Values[index];
        }

        public void AssociateTo(CharacterView view)
        {
            ISkillPerformer performer = view.GetComponent<ISkillPerformer>();
            ((Zenject.IInitializable)performer).Initialize();
            performer.Setup(this);
        }
    }
}
