/*
 * Read-only view of game state that exposes a sequence of Sales strings.
 */
using System.Collections.Generic;

namespace zaltanix.corebase
{
    public interface IGameDynamicModel
    {
        IEnumerable< string > Sales { get; }
    }
}
