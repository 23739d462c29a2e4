/*
 * Saved character state: id, template id, level and a list of inventory strings.
 */
namespace zaltanix.core.model.character
{
    public class CharacterDynamicModel
    {
        public string id;
        public string templateId;
        public int level { get; set; }
        public string[] inventories = new string[ 0 ];
    }
}
