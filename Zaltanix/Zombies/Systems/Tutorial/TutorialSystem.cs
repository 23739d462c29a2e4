/*
 * Holds two tutorial flags that both default to true; only IsTutorialFinished can be changed
 * later.
 */
namespace Zaltanix.Zombies.Systems.Tutorial
{
    public class TutorialSystem
    {
        public bool IsTutorialFinished { get; set; } = true;
        public bool IsTutorialGuidedFinished { get; } = true;
    }
}
