/*
 * Adapts the untyped IValueConverter calls to typed Convert and ConvertBack methods that
 * subclasses override. Each call first stores the binding's culture and target type in properties
 * subclasses can read. It then checks and casts the value and parameter and calls the typed method
 * with TTarget set to object. The one-argument form fixes the parameter type to object.
 */
using System;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.Windows.Data;

namespace SupplamentalCL.Silverlight.Helpers
{
    public abstract class ValueConverterBase<TSource, TParameter> : IValueConverter
    {
        /// <summary>
        /// Overwritten by every call, so one instance shared across bindings sees only the latest
        /// call's culture and target type.
        /// </summary>
        private CultureInfo _culture = CultureInfo.CurrentCulture;
        private Type _targetType = null;

        //
        // PROPERTIES
        //
        public bool CanConvertBack
        {
            get { return  GetCanConvertBack(); }
        }

        protected CultureInfo Culture
        {
            get { return _culture; }
            private set { _culture = value; }
        }

        protected Type TargetType
        {
            get { return _targetType; }
            private set { _targetType = value; }
        }



        public abstract TTarget Convert<TTarget>(TSource a_value, TParameter a_parameter);

        public virtual TSource ConvertBack<TTarget>(TTarget a_value,TParameter a_parameter)
        {
            throw new NotImplementedException("## " + GetType().FullName + " cannot convert back!");
        }

        protected virtual bool GetCanConvertBack()
        {
            return true;
        }

        protected virtual bool SupportsTargetType(Type a_targetType)
        {
            return true;
        }

        protected virtual object GetFallbackConvertResult()
        {
            return null;
        }

        protected virtual TSource GetFallbackConvertBackResult()
        {
            return default(TSource);
        }

        #region IValueConverter members
        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Culture = culture;
            TargetType = targetType;

            // Null passes on to Convert wherever TSource can hold it.
            if (!(value is TSource) && (value != null || default(TSource) != null)) return GetFallbackConvertResult();

            // A parameter of the wrong type is replaced by its default instead of being rejected.
            if (!(parameter is TParameter)) parameter = default(TParameter);

            // For TSource double, both "abc" and null have already turned into the fallback
            // result, since default(double) is 0 and not null.
            return Convert<object>((TSource)value, (TParameter)parameter);
        }

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Culture = culture;
            TargetType = targetType;

            if (!(parameter is TParameter)) parameter = default(TParameter);

            // The value is handed over unchecked, so ConvertBack overrides must cope with any
            // object, including null.
            return ConvertBack<object>(value, (TParameter)parameter);
        }
        #endregion
    }

    public abstract class ValueConverterBase<TSource>: ValueConverterBase<TSource, object>
    {
    }
}
