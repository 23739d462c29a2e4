// Stand-in for UnityEngine.ParticleSystemStopBehavior (Unity engine, not rebuilt).
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }
}
