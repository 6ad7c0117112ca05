/*
 * Counts any run without the HTML bridge enabled as design time.
 */
using System.Windows;
using System.Windows.Browser;

namespace SupplamentalCL.Silverlight
{
    public static class DesignTimeEnvironment
    {
        public static bool IsDesignTime
        {
            get { return !HtmlPage.IsEnabled; }
        }

    }
}
