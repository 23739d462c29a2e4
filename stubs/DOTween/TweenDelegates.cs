// Stand-in for DOTween's delegates (Demigiant DOTween, not served here): getters, setters and callbacks of tweens.
namespace DG.Tweening
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);

    public delegate void TweenCallback();
}
