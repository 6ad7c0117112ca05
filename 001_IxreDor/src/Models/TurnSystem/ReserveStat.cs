/*
 * Tracks a pool whose Current stays between 0 and Maximum, raising PropertyChanged and StatChanged
 * on each change and CurrentHitsZero when Current falls to 0.
 */
using System;
using System.Linq;
using SupplamentalCL.Silverlight.Practices;
using SupplamentalCL.Silverlight.ValueTypes;

namespace IxreDor.Models.TurnSystem
{
    public class ReserveStat : BindableBase, IReserveStat<int>
    {
        /// <summary>
        /// Raised only by the Current setter when the value changes and ends at 0; lowering Maximum
        /// to 0 does not raise it.
        /// </summary>
        public event EventHandler CurrentHitsZero;
        public event EventHandler StatChanged;

        public ReserveStat() {}
        public ReserveStat( int a_nMaximum ) : this()
        {
            _nMaximum = a_nMaximum;
        }
        public int Maximum
        {
            get { return _nMaximum; }
            set
            {
                if( _nMaximum != value )
                {
                    _nMaximum = value;
                    // This clamp bypasses the Current setter: at 80 of 100, setting Maximum to 50
                    // makes Current 50 with no Current notification.
                    _nCurrent = Math.Min( _nCurrent, Maximum ); // Clamp
                    RaisePropertyChanged( "Maximum" );
                    RaiseStatChanged();
                }
            }
        }
        public int Current
        {
            get { return _nCurrent; }
            set
            {
                int previous = _nCurrent;
                _nCurrent = value;
                _nCurrent = Math.Min( _nCurrent, Maximum ); // Clamp
                _nCurrent = Math.Max(_nCurrent, 0); // Clamp
                if( previous != _nCurrent )
                {
                    RaisePropertyChanged("Current");
                    RaiseStatChanged();

                    if (_nCurrent <= 0) RaiseCurrentHitsZero();
                }
            }
        }
        public Percent Percent
        {
            get { return new Percent( (double)Current / Maximum ) ; }
        }
        public bool IsEmpty
        {
            get { return _nCurrent <= 0;  }
        }

        public void IncreaseByPercent( Percent a_percent )
        {
            // Adds Maximum times the percent's double value, truncated; Maximum 200 and a value of
            // 0.1 add 20, and the setter clamps the sum.
            Current += (int)( Maximum * (double)a_percent );
        }
        public void Fill()
        {
            Current = Maximum;
        }

        private void RaiseCurrentHitsZero()
        {
            if (CurrentHitsZero != null) CurrentHitsZero(this, EventArgs.Empty);
        }
        private void RaiseStatChanged()
        {
            if (StatChanged != null) StatChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// new ReserveStat(1000) sets only Maximum, so Current stays 100 until Fill or a set.
        /// </summary>
        private int _nMaximum = 100;
        private int _nCurrent = 100;
    }
}
