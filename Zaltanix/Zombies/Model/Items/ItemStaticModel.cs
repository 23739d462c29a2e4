/*
 * Extends the core item static model with one extra string field, fragment_character.
 */
namespace Zaltanix.Zombies.Model.Items
{
    public class ItemStaticModel : zaltanix.corebase.models.ItemStaticModel
    {
        public string fragment_character;
    }
}
