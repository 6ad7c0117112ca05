/*
 * Moves a control into a VisualState by the state's name through VisualStateManager, with
 * transitions unless told otherwise, and returns whether the switch succeeded.
 */
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Windows;
using System.Windows.Controls;

namespace SupplamentalCL.Silverlight.Extensions
{
    public static class VisualStateEx
    {                
        public static bool Goto( this VisualState a_this, Control a_control, bool a_bUseTransitions )
        {
            bool bReturn = VisualStateManager.GoToState(a_control, a_this.Name, a_bUseTransitions );

            // Debug.Assert fires only in debug builds, so release callers must check the return
            // value.
            Debug.Assert(bReturn, string.Format("## VisualStateEx.Goto: Failed to go to '{0}' visual state!", a_this.Name));

            return bReturn;
        }

        public static bool Goto(this VisualState a_this, Control a_control)
        {
            return a_this.Goto( a_control, true );
        }

    }
}
