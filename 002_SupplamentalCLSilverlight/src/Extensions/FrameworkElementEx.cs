/*
 * Starts storyboard animations on a FrameworkElement property named by a path string. A bare
 * Timeline gets a Storyboard built once, cached on the timeline through the attached
 * StoryboardProperty and stored in the element's Resources. Later calls with that timeline reuse
 * it.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media.Animation;

namespace SupplamentalCL.Silverlight.Extensions
{
    public static class FrameworkElementEx
    {
        public static DependencyProperty StoryboardProperty = DependencyProperty.RegisterAttached(
            "Storyboard",
            typeof(Storyboard),
            typeof(DependencyObject),
            new PropertyMetadata(null)
            );

        public static void BeginAnimation(this FrameworkElement a_this, string a_strProp, Storyboard a_storyboard)
        {
            // Stopping first lets a storyboard that is still running take a new target and
            // property before it restarts.
            a_storyboard.Stop();
            Storyboard.SetTarget(a_storyboard, a_this);
            Storyboard.SetTargetProperty(a_storyboard, new PropertyPath(a_strProp));
            a_storyboard.Begin();
        }

        public static void BeginAnimation(this FrameworkElement a_this, string a_strProp, Timeline a_timeline)
        {
            Storyboard storyboard = a_timeline.GetValue(StoryboardProperty) as Storyboard;

            if (storyboard == null)
            {
                storyboard = new Storyboard();

                // For property "Opacity" and a timeline hash of 42 the key is
                // "#Animation.Opacity.42". An entry already under that key is removed first, so
                // Add does not meet a duplicate key.
                string strKey = "#Animation." + a_strProp + "." + a_timeline.GetHashCode();

                if (a_this.Resources.Contains(strKey))
                    a_this.Resources.Remove(strKey);

                a_this.Resources.Add(strKey, storyboard);

                if (!storyboard.Children.Contains(a_timeline))
                    storyboard.Children.Add(a_timeline);

                a_timeline.SetValue(StoryboardProperty, storyboard);
            }

            // Stopped first, as above, so a storyboard still running can be retargeted.
            storyboard.Stop();
            Storyboard.SetTarget(storyboard, a_this);
            Storyboard.SetTargetProperty(storyboard, new PropertyPath(a_strProp));
            storyboard.Begin();
        }
    }
}
