// Stand-in for Zenject's InjectOptionalAttribute (Zenject package, not served here).
namespace Zenject
{
    public class InjectOptionalAttribute : InjectAttribute
    {
        public InjectOptionalAttribute()
        {
            Optional = true;
        }
    }
}
