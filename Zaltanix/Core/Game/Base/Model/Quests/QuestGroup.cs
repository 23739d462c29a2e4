/*
 * Declares QuestGroup as a class with no fields, properties or methods.
 */
namespace Zaltanix.Core.Game.Base.Model.Quests
{
    public class QuestGroup
    {
    }
}
