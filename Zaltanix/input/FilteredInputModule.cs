/*
 * Behaves exactly as Unity's StandaloneInputModule and declares no members of its own.
 */
using UnityEngine.EventSystems;

namespace zaltanix.input
{
    public class FilteredInputModule : StandaloneInputModule
    {
    }
}
