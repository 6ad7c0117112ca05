/*
 * Reads win, find and shop frequencies from an XML element, each falling back to a shared default.
 * A missing default element gives 0.0, and a null element leaves all three at 0.0. Example:
 * default 2 and shop 5 give Win 2, Find 2, Shop 5.
 */
using System.Xml.Linq;
using SupplamentalCL.Silverlight.Practices;

namespace IxreDor.Models.Items
{
    public class ItemFrequency: BindableBase
    {
        private double _dWin = 0.0;
        private double _dFind = 0.0;
        private double _dShop = 0.0;

        public ItemFrequency(XElement a_xFrequency)
        {
            if (a_xFrequency == null) return;
            // The double? cast yields null for a missing element, so ?? picks the fallback; a
            // present but non-numeric value throws.
            double dDefault = (double?)a_xFrequency.Element("default") ?? 0.0;
            _dWin = (double?)a_xFrequency.Element("win") ?? dDefault;
            _dFind = (double?)a_xFrequency.Element("find") ?? dDefault;
            _dShop = (double?)a_xFrequency.Element("shop") ?? dDefault;
        }

        public double Win
        {
            get{ return _dWin; }
            private set
            {
                _dWin = value;
                RaisePropertyChanged("Win");    
            }
        }

        public double Find
        {
            get
            {
                return _dFind;
            }
            private set
            {
                _dFind = value;
                RaisePropertyChanged("Find");
            }
        }

        public double Shop
        {
            get
            {
                return _dShop;
            }
            private set
            {
                _dShop = value;
                RaisePropertyChanged("Shop");
            }
        }
    }
}
