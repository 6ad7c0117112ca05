namespace SupplamentalCL.Silverlight.Practices
{
    /// <summary>MvvmDataGrid predefined Command arguments.</summary>
    public class MvvmDataGridCommandArgs
    {
        /// <summary>Command reason.</summary>
        private MvvmDataGridCommandReason _reason;

        /// <summary>Gets or sets the command reason.</summary>
        public MvvmDataGridCommandReason Reason
        {
            get
            {
                return _reason;
            }
            set
            {
                _reason = value;
            }
        }
    }
}
