/*
 * Finds a menu of type T, inactive ones included, whose DoozyUI UIElement has the given name, and
 * returns the first match or null. GetMenu calls back at once with that same result.
 */
using System;
using UnityEngine;
using Zaltanix.Zombies.UI.Menus;

namespace zaltanix.ui
{
    public class MenuProvider
    {
        public void GetMenu< T >( string menuName, Action< T > onLoaded ) where T : Menu
        {
            onLoaded( GetMenuNow< T >( menuName ) );
        }

        public T GetMenuNow< T >( string menuName ) where T : Menu
        {
            foreach( T menu in UnityEngine.Object.FindObjectsOfType< T >( true ) )
            {
                var element = menu.GetComponent< DoozyUI.UIElement >();
                if( element != null && element.elementName == menuName )
                    return menu;
            }

            return null;
        }
    }
}
