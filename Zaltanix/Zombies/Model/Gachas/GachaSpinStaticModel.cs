/*
 * An empty class; it declares no fields or other members.
 */
namespace Zaltanix.Zombies.Model.Gachas
{
    public class GachaSpinStaticModel
    {
    }
}
