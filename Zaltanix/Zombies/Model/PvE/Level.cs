/*
 * Runtime PvE level holding its LevelStaticModel template, fixed at construction, and a settable
 * Id.
 */
namespace Zaltanix.Zombies.Model.PvE
{
    public class Level
    {
        public Level(LevelStaticModel model)
        {
            Template = model;
        }

        public string Id { get; set; }
        public LevelStaticModel Template { get; private set; }
    }
}
