/*
 * Read-only contract for a clan's id, name, visual element keys and the value stored for each key.
 */
using System.Collections.Generic;

namespace Zaltanix.Frameworks.Clans.Model
{
    public interface IClan
    {
        string Id { get; }
        string Name { get; }
        IEnumerable< string > VisualElements { get; }

        string GetVisualValue( string key );
    }
}
