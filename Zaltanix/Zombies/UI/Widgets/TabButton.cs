/*
 * Tab button that shows or hides its selection mark.
 */
using UnityEngine;

namespace Zaltanix.Zombies.UI.Widgets
{
    public class TabButton : MonoBehaviour
    {
        public GameObject selectedMark;

        public void Select()
        {
            selectedMark.SetActive(true);
        }

        public void Deselect()
        {
            selectedMark.SetActive(false);
        }
    }
}
