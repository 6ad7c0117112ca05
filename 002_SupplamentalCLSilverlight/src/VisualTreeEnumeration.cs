/*
 * Extension methods that walk the visual tree through VisualTreeHelper, downward over descendants
 * or upward through parents.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace SupplamentalCL.Silverlight
{
    public static class VisualTreeEnumeration
    {
        public static IEnumerable<DependencyObject> Descendents(this DependencyObject a_this)
        {
            // Yields lazily in depth-first pre-order: each child comes first, then that child's
            // whole subtree, before the next sibling.
            Int32 nChildrenCount = VisualTreeHelper.GetChildrenCount(a_this);
            for (Int32 i = 0; i < nChildrenCount; ++i)
            {
                DependencyObject child = VisualTreeHelper.GetChild(a_this, i);
                yield return child;

                foreach (var subChild in child.Descendents())
                    yield return subChild;
            }
        }

        public static TElement FindFirstAncestor<TElement>(this DependencyObject a_this)
            where TElement : DependencyObject
        {
            // The search starts at the parent, so a_this is never returned even if it is a
            // TElement. Reaching the root without a match gives null.
            DependencyObject parent = VisualTreeHelper.GetParent(a_this);
            while (!(parent is TElement) && parent != null)
                parent = VisualTreeHelper.GetParent(parent);
            return parent as TElement;
        }

        public static DependencyObject FindTopAncestor(this DependencyObject a_this)
        {
            // Climbs until GetParent returns null; an element with no parent is its own top
            // ancestor.
            DependencyObject top = a_this;
            {
                DependencyObject parent = a_this;

                while (parent != null)
                {
                    top = parent;
                    parent = VisualTreeHelper.GetParent(parent);
                }
            }

            return top;
        }
    }
}
