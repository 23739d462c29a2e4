// Stand-in for UnityEngine.RuntimePlatform (Unity engine, not rebuilt).
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }
}
