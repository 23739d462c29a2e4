/*
 * Base character type; its get-only Level is 0 unless a subclass overrides it.
 */
namespace zaltanix.core.model.character
{
    public class Character
    {
        public virtual int Level { get; }
    }
}
