/*
 * Gacha result data: its type, raw json, a value and the previous value, and the ids of the items
 * and characters created.
 */
using zaltanix.coreserver.gachas;

namespace zaltanix.coreserver.calls.gachas
{
    public class GachaPrizesModel
    {
        public GachaType Type;
        public string json;
        public int value;
        public int previous_value;
        public int character_previous_level;
        public string[] items_created = new string[ 0 ];
        public string[] characters_created = new string[ 0 ];
    }
}
