/*
 * Drives a control's visual states from a bound Value: a bool picks TrueState or FalseState, and
 * an enum or string names the state directly. Each change of the Value dependency property, and
 * attaching to a control, calls OnValueChanged, which asks VisualStateManager to move the attached
 * control to the chosen state with transitions on.
 */
using System;
using System.ComponentModel;
using System.Windows.Interactivity;

namespace SupplamentalCL.Silverlight.Helpers
{
    public class VisualStateBehavior : Behavior<System.Windows.Controls.Control>
    {

        #region - Members -

        /// <summary>
        /// The change callback runs on every new Value, including ones set before attaching, which
        /// OnValueChanged ignores until a control is attached.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ValueProperty =
            System.Windows.DependencyProperty.Register(
                "Value",
                typeof(object),
                typeof(VisualStateBehavior),
                new System.Windows.PropertyMetadata(null, OnValuePropertyChanged));

        /// <summary>
        /// Plain fields rather than dependency properties, so the state names can be set in markup
        /// but cannot be binding targets.
        /// </summary>
        string _strTrueState = "";
        string _strFalseState = "";
        #endregion

        #region - Public Members -
        [Category("Common Properties")]
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        [Category("Common Properties")]
        public string TrueState
        {
            get { return _strTrueState; }
            set { _strTrueState = value; }
        }

        [Category("Common Properties")]
        public string FalseState
        {
            get { return _strFalseState; }
            set { _strFalseState = value; }
        }

        #endregion

        #region - Public Methods -
        /// <summary>
        /// Throws for any other value. A null Value, or one set before the behavior is attached,
        /// changes no state; OnAttached applies the value then.
        /// </summary>
        public void OnValueChanged()
        {
            if (this.AssociatedObject == null || Value == null)
                return;
            if (Value is bool)
            {
                if ((bool)Value)
                    System.Windows.VisualStateManager.GoToState(this.AssociatedObject, TrueState, true);
                else
                    System.Windows.VisualStateManager.GoToState(this.AssociatedObject, FalseState, true);
            }
            else if (Value is Enum)
            {
                // An enum member's name is used as the state name, so a value Mode.Busy sends the
                // control to the state Busy.
                System.Windows.VisualStateManager.GoToState(this.AssociatedObject, Value.ToString(), true);
            }
            else if (Value is string)
            {
                System.Windows.VisualStateManager.GoToState(this.AssociatedObject, Value.ToString(), true);
            }
            else
            {
                throw new InvalidOperationException("## VisualStateBehavior.Value is a not supported type!");
            }
        }

        /// <summary>
        /// Applies a Value that was set before attaching, now that AssociatedObject exists.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();
            OnValueChanged();
        }

        /// <summary>
        /// Routes the static dependency property callback to the instance whose Value changed.
        /// </summary>
        private static void OnValuePropertyChanged(System.Windows.DependencyObject obj, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            (obj as VisualStateBehavior).OnValueChanged();
        }
        #endregion
    }
}
