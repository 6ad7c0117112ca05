using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Globalization;

namespace SupplamentalCL.Silverlight.Practices
{
    /// <summary>
    /// <para>
    /// Provides property change notification.  Also implements IDataErrorInfo to control
    /// property error states.
    /// </para>
    /// </summary>
#pragma warning disable 3005
    public abstract class BindableBase : DisposableBase, INotifyPropertyChanged, IDataErrorInfo
#pragma warning restore 3005
    {

        #region - INotifyPropertyChanged Implementation -

        /// <summary>Notify when a property value changes</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region - Constructors -

        /// <summary>
        /// Subscribing to its own event means OnPropertyChanged(string) runs for every raised
        /// change, so derived classes see changes without attaching a handler.
        /// </summary>
        public BindableBase()
        {

            // Subscribe to own PropertyChanged to pass it along to derived classes
            this.PropertyChanged += this.OnPropertyChanged;
        }

        /// <summary>Parameterized constructor.</summary>
        /// <param name="a_bIsValidationOn">Set property value to True to turn on IDataErrorInfo validation.</param>
        public BindableBase(bool a_bIsValidationOn) : this()
        {

            // Setting the property raises IsValidationOn and then HasInvalidContent, so bindings
            // re-query errors once validation is switched on.
            this.IsValidationOn = a_bIsValidationOn;
        }
        #endregion

        #region - Protected Members -

        /// <summary>
        /// <para>
        /// Notifies listeners that a particular property has changed value.
        /// </para>
        /// </summary>
        /// <param name="a_strPropertyName">The name of the property where the change event started.</param>
        protected void RaisePropertyChanged(string a_strPropertyName)
        {
            // Validate the property name in debug builds.
            ValidatePropertyName(a_strPropertyName);

            // The handler invoked here includes this object's own OnPropertyChanged subscription.
            // An exception thrown by any handler reaches the caller, and HasInvalidContent is not
            // raised for this change.
            if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs(a_strPropertyName));

            // Raise change also for Has Invalid Content if available
            if(a_strPropertyName!= "HasInvalidContent")
                RaisePropertyChanged("HasInvalidContent");
        }

        /// <summary>Capture the base's property changed event to pass along to the derived class.</summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnPropertyChanged(e.PropertyName);
        }

        /// <summary>Allow derived classes to capture the OnPropertyChanged event</summary>
        /// <param name="a_strPropertyName">Name of the property that was changed.</param>
        protected virtual void OnPropertyChanged(string a_strPropertyName)
        {
            // Empty, to be overloaded by derived class or auto binding.
        }

        /// <summary>
        /// <para>
        /// Checks whether a property name exists within this instance. 
        /// </para>
        /// </summary>
        /// <param name="a_strPropertyName">The property name to validate.</param>
        /// <remarks>
        /// <para>
        /// Throws an exception in [Debug] builds only when the
        /// property doesn't exist.
        /// </para>
        /// </remarks>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        protected void ValidatePropertyName(string a_strPropertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (GetType().GetProperty(a_strPropertyName) == null)
                throw new InvalidOperationException("## Cannot invoke PropertyChanged on the non-existent property '" + a_strPropertyName + "' ##.");
        }

        #endregion

        #region - IDataErrorInfo Members -

        /// <summary>ErrorInfo error container</summary>
        [Browsable(false)]
        public string Error
        {
            // Scans every public property and returns the first non-empty message; with validation
            // off, every lookup returns "", so the result is "".
            get
            {
                Type oType = this.GetType();
                PropertyInfo[] properties = oType.GetProperties();

                foreach(PropertyInfo oPropInfo in properties)
                {
                    // Uses the explicit indexer, so the result follows the same Validate<Name>
                    // method lookup as per-property errors.
                    string strError = (this as IDataErrorInfo)[oPropInfo.Name];
                        if (strError != "")
                            return strError;
                }

                return "";
            }
        }

        /// <summary>Get property value that determines if the model is in a valid state</summary>
        [Browsable(false)]
        public bool HasInvalidContent
        {
            // True when some property reports an error.
            get { return !String.IsNullOrWhiteSpace(this.Error); }
        }

        /// <summary>Get or set property value that determines if validation is on</summary>
        /// <remarks>Property must be set to True to turn on IDataErrorInfo validation</remarks>
        [Browsable(false)]
        public bool IsValidationOn
        {
            get { return _bIsValidationOn; }
            set 
            { 
                _bIsValidationOn = value;

                RaisePropertyChanged("IsValidationOn"); // notify that content may now be valid
            }
        }

        /// <summary>Error Indexer</summary>
        [Browsable(false)]
        string IDataErrorInfo.this[string a_strColumnName]
        {
            get
            {
                try
                {
                    // With validation off, every property reports no error, so nothing is flagged
                    // before the model opts in.
                    if (!IsValidationOn) return ""; // don't do differed validation.

                    Type oModelType = this.GetType();
                    // Looks for a parameterless Validate<PropertyName> method, public or not,
                    // declared on the runtime type itself; methods inherited from base classes are
                    // not found.
                    MethodInfo pMethodInfo = oModelType.GetMethod("Validate" + a_strColumnName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.InvokeMethod);

                    // No Validate<Name> method means the property has no rule and counts as valid.
                    if (pMethodInfo == null) return string.Empty;

                    // Invoked with no arguments, so the Validate method must take no parameters or
                    // the call throws and the catch below reports no error.
                    object pResult = pMethodInfo.Invoke(this, BindingFlags.InvokeMethod, null, null, CultureInfo.CurrentCulture);

                    // A Result reports its Message only on failure; a successful Result maps to
                    // "".
                    if (pResult is SupplamentalCL.Silverlight.Result)
                    {
                        if (((SupplamentalCL.Silverlight.Result)pResult).Success) return "";

                        return ((SupplamentalCL.Silverlight.Result)pResult).Message;
                    }

                    // Any other return value is shown as its string form, so a Validate method
                    // returning a plain string reports that string and "" means valid; a null
                    // return throws here and falls to the catch.
                    return pResult.ToString();
                }
                catch (Exception)
                {
                    // Any failure during lookup or invocation is treated as no error rather than
                    // surfacing to the binding engine.
                    return string.Empty;
                }
            }
        }

        #endregion

        #region - Private Members -
        /// <summary>Private member for validation switch</summary>
        bool _bIsValidationOn = false;

        #endregion
    }
}
