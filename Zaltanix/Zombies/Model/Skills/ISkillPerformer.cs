/*
 * Performer contract: Setup receives a Skill, and Perform carries it out.
 */
namespace Zaltanix.Zombies.Model.Skills
{
    public interface ISkillPerformer
    {
        void Setup(Skill skill);
        void Perform();
    }
}
