using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Dortetia.Common.Helper
{
    public static class WPFHelper
    {
        /// <summary>
        /// Walks up the tree until an element of type T is found; null when the root is reached
        /// without a match.
        /// </summary>
        public static T TryFindParent<T>(DependencyObject child)
          where T : DependencyObject
        {
            //Aktuelles Object holen
            DependencyObject parentObject = GetParentObject(child);

            if (parentObject == null)
                return null;

            //prüfen ob es schon der Zielobjekttyp T ist
            T parent = parentObject as T;
            if (parent != null)
                return parent;

            //Wiederhole die Suche nach Va­ter-T-Element mit dem aktuellen Va­ter
            return TryFindParent<T>(parentObject);
        }

        /// <summary>
        /// Content elements are not Visuals, so VisualTreeHelper cannot be used on them and throws
        /// for them.
        /// </summary>
        public static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child == null)
                return null;

            //Falls das Kind ContentElement oder abgelöst davon ist,
            //dann könnte es auch einen Eltern von Typ FrameworkContentElement (ebenfalls ablet von ContentElement) geben.
            //Falls das so ist dann wird das FrameworkContentElement zurück gegeben
            ContentElement contentElement = child as ContentElement;
            if (contentElement != null)
            {
                // ContentOperations gives the content parent; when none is set, a
                // FrameworkContentElement may still have a logical parent.
                DependencyObject parent = ContentOperations.GetParent(contentElement);
                if (parent != null)
                    return parent;

                FrameworkContentElement fce = contentElement as FrameworkContentElement;
                return fce != null ? fce.Parent : null;
            }

            //if it's not a ContentElement, rely on VisualTreeHelper
            return VisualTreeHelper.GetParent(child);
        }

        /// <summary>
        /// Collects every visual descendant of type childItem in depth-first order, not just direct
        /// children.
        /// </summary>
        public static List<childItem> FindVisualChildren<childItem>(DependencyObject obj) where childItem : DependencyObject
        {
            List<childItem> visualChildren = new List<childItem>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                // A matching child is added before its own descendants, so parents precede nested
                // matches.
                if (child != null && child is childItem)
                    visualChildren.Add(child as childItem);

                var res = FindVisualChildren<childItem>(child);
                foreach (var item in res)
                {
                    visualChildren.Add(item);
                }
            }
            return visualChildren;
        }
    }

}
