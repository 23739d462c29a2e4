/*
 * Base for widgets: it seals UIElement's internal initialize and clean steps and sends them to
 * InitializeWidget and CleanWidget, which subclasses must provide.
 */
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Zombies.UI.Widgets
{
    public abstract class Widget : UIElement
    {
        protected abstract void InitializeWidget();
        protected abstract void CleanWidget();

        /// <summary>
        /// Sealed, so subclasses cannot bypass InitializeWidget.
        /// </summary>
        protected sealed override void InitializeInternal()
        {
            InitializeWidget();
        }

        protected sealed override void CleanInternal()
        {
            CleanWidget();
        }
    }
}
