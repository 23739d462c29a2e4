// Part of the engine stand-in: an engine component (particles, animators) that the frame call advances.
namespace UnityEngine
{
    internal interface IEngineTicked
    {
        void EngineTick(float deltaTime);
    }
}
