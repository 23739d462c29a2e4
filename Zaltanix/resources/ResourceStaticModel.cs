/*
 * A model holding only a resource's string id.
 */
namespace zaltanix.resources
{
    public class ResourceStaticModel
    {
        public string id;
    }
}
