// Stand-in for DoozyUI's UIElement (DoozyUI package, not served here): a named piece of UI that is shown or hidden;
// it starts hidden, and its in/out animation events fire at once (animations are not played).
using UnityEngine;
using UnityEngine.Events;

namespace DoozyUI
{
    public class UIElement : MonoBehaviour
    {
        public string elementName = string.Empty;
        public UnityEvent OnInAnimationsStart = new UnityEvent();
        public UnityEvent OnInAnimationsFinish = new UnityEvent();
        public UnityEvent OnOutAnimationsStart = new UnityEvent();
        public UnityEvent OnOutAnimationsFinish = new UnityEvent();

        public bool isVisible { get; private set; }

        public void Show(bool instant = false)
        {
            isVisible = true;
            OnInAnimationsStart.Invoke();
            OnInAnimationsFinish.Invoke();
        }

        public void Hide(bool instant = false)
        {
            isVisible = false;
            OnOutAnimationsStart.Invoke();
            OnOutAnimationsFinish.Invoke();
        }
    }
}
