/*
 * Pairs a value with the text shown for it, so list controls display DisplayText through ToString
 * while code reads Value. ComboBoxItem only passes its constructor arguments to the base and adds
 * no behaviour of its own.
 */
using System;


namespace SupplamentalCL.Silverlight.Practices
{
    public class ItemRepresentation<TValue> : BindableBase
    {
        /// <summary>
        /// DisplayText stays null, so ToString returns null until the text is set.
        /// </summary>
        public ItemRepresentation()
        {
        }

        /// <summary>
        /// The display text comes from the value's ToString, so a null reference value throws
        /// NullReferenceException here.
        /// </summary>
        public ItemRepresentation(TValue a_value)
        {
            _value = a_value;
            _strDisplayText = a_value.ToString();
        }

        public ItemRepresentation(TValue a_value, string a_strDisplayText)
        {
            if (a_strDisplayText == null)
                throw new ArgumentNullException("a_strDisplayText");

            _value = a_value;
            _strDisplayText = a_strDisplayText;
        }

        private string _strDisplayText;
        private TValue _value;

        public TValue Value
        {
            get { return _value; }
            set
            {
                _value = value;
                this.RaisePropertyChanged("Value");
            }
        }

        /// <summary>
        /// Setting this raises no PropertyChanged, unlike Value.
        /// </summary>
        public virtual string DisplayText
        {
            get { return _strDisplayText; }
            set { _strDisplayText = value; }
        }

        public override string ToString()
        {
            return this.DisplayText;
        }
    }

    public class ComboBoxItem<TValue> : ItemRepresentation<TValue>
    {
        public ComboBoxItem()
        {
        }

        public ComboBoxItem(TValue a_value)
            : base(a_value)
        {
        }

        public ComboBoxItem(TValue a_value, string a_strDisplayText)
            : base(a_value, a_strDisplayText)
        {
        }
    }
}
