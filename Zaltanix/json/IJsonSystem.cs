/*
 * Contract for turning a JSON string into an object of a requested type.
 */
namespace zaltanix.json
{
    public interface IJsonSystem
    {
        T DeserializeObject< T >( string json );
    }
}
