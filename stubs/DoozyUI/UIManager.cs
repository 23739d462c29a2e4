// Stand-in for DoozyUI's UIManager (DoozyUI package, not served here): shows and hides UIElements by element name.
using UnityEngine;

namespace DoozyUI
{
    public static class UIManager
    {
        public static void ShowUiElement(string elementName, bool instantAction = false)
        {
            foreach (UIElement element in Object.FindObjectsOfType<UIElement>(true))
            {
                if (element.elementName == elementName)
                    element.Show(instantAction);
            }
        }

        public static void HideUiElement(string elementName, bool instantAction = false)
        {
            foreach (UIElement element in Object.FindObjectsOfType<UIElement>(true))
            {
                if (element.elementName == elementName)
                    element.Hide(instantAction);
            }
        }
    }
}
