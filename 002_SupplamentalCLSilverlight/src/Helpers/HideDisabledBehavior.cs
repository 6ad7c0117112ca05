namespace SupplamentalCL.Silverlight.Helpers
{
    using System.ComponentModel;
using System.Windows.Input;
using System.Windows.Interactivity;

    /// <summary>
    /// Behavior for turn off visibility if no command is assigned otherwise use command as normal.
    /// <remarks>
    /// <example>
    /// <Button
    ///     x:Name="HomeButton"
    ///     Content="HOME"
    ///     IsEnabled="True"
    ///     Visibility="Visible">
    ///     <Interaction.Behaviors>
    ///         <Behaviors:HideDisabledBehavior Command="{Binding NavigateHomeAppCommand}" />
    ///     </Interaction.Behaviors>
    /// </Button>
    /// </example>
    /// </remarks>
    /// </summary>
    public class HideDisabledBehavior : Behavior<System.Windows.Controls.Primitives.ButtonBase>
    {
        #region - Public Members -
        /// <summary>
        /// If this is left unbound, the button's own Command is adopted when the button loads.
        /// </summary>
        [Category("Common Properties")]
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public static readonly System.Windows.DependencyProperty CommandProperty =
            System.Windows.DependencyProperty.Register(
                "Command",
                typeof(ICommand),
                typeof(HideDisabledBehavior),
                new System.Windows.PropertyMetadata(null, OnCommandPropertyChanged));

        private bool _bLoaded = false;
        #endregion

        #region - BaseOverrides -

        /// <summary>
        /// Called after the behavior is attached to an AssociatedObject.
        /// </summary>
        protected override void OnAttached()
        {
            // Hooking Loaded postpones the command lookup until the button's own Command binding
            // has had a chance to resolve.
            base.OnAttached();

            // This behavior depens on a button being loaded with a command for it to
            // interact with.
            this.AssociatedObject.Loaded += OnLoaded;
        }

        /// <summary>
        /// Called when the behavior is being detached from its AssociatedObject, but before it has actually occurred.
        /// </summary>
        protected override void OnDetaching()
        {
            // Unhooked here too, in case the behavior is detached before the button ever loaded.
            this.AssociatedObject.Loaded -= OnLoaded;

            // Here we want to remove any events and other property bindings.
            if (this.Command != null)
                this.Command.CanExecuteChanged -= OnCommandCanExecuteChanged;
            _bLoaded = false;

            base.OnDetaching();
        }

        #endregion

        #region - Event Handlers -

        /// <summary>
        /// Event handler for the button being loaded.
        /// </summary>
        /// <param name="sender">The button.</param>
        /// <param name="e">The event arguments.</param>
        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Runs only once per attach, so reloading the button does not subscribe to
            // CanExecuteChanged a second time.
            this.AssociatedObject.Loaded -= OnLoaded;

            // Falls back to the button's own Command, so the behavior can be declared without a
            // Command binding.
            if (this.Command == null)
                this.Command = this.AssociatedObject.Command;

            // Attach up to the command for execute changes
            if (this.Command != null)
                this.Command.CanExecuteChanged += OnCommandCanExecuteChanged;
            _bLoaded = true;
        }

         /// <summary>
        /// Event handler for execute changes.
        /// </summary>
        /// <param name="sender">WPF command.</param>
        /// <param name="e">The event arguments.</param>
        private void OnCommandCanExecuteChanged(object sender, System.EventArgs e)
        {
            // Only handle changes raised by a command.
            var oCommand = sender as ICommand;
            // Ignores senders that are not commands, because CanExecute cannot be queried on them.
            if (oCommand == null)
                return;

            // Visibility is only updated when CanExecuteChanged fires, never when the handler is
            // first attached, so the button keeps its initial Visibility until the first
            // notification arrives.
            bool bCanExecute = oCommand.CanExecute(this.AssociatedObject.CommandParameter);
            if (!bCanExecute)
                this.AssociatedObject.Visibility = System.Windows.Visibility.Collapsed;
            else
                this.AssociatedObject.Visibility = System.Windows.Visibility.Visible;
        }
        #endregion

        #region - Private Methods -

        /// <summary>
        /// Any binding for instance as the binding of a command to the property fires the
        /// property changed event.
        /// </summary>
        private void OnCommandChanged(ICommand a_oldCommand, ICommand a_newCommand)
        {
            // Before the button has loaded, OnLoaded attaches to whatever command is set by then;
            // afterwards the attachment moves from the old command to the new one.
            if (!_bLoaded)
                return;
            if (a_oldCommand != null)
                a_oldCommand.CanExecuteChanged -= OnCommandCanExecuteChanged;
            if (a_newCommand != null)
                a_newCommand.CanExecuteChanged += OnCommandCanExecuteChanged;
        }

        /// <summary>
        /// Called by the on bindable active property changed.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <param name="e">The event parameters.</param>
        private static void OnCommandPropertyChanged(
            System.Windows.DependencyObject obj,
            System.Windows.DependencyPropertyChangedEventArgs e)
        {
            (obj as HideDisabledBehavior).OnCommandChanged(e.OldValue as ICommand, e.NewValue as ICommand);
        }
        #endregion

    }
}
