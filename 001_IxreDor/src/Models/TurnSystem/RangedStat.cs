/*
 * Holds an integer range with change notification, draws random values from it, formats it as text
 * and adds or subtracts ranges. The setters keep Minimum no greater than Maximum by dragging the
 * other bound along, while Empty is a shared zero range that refuses changes.
 */
using System;
using System.Linq;
using SupplamentalCL.Silverlight.Practices;
using IxreDor.Models.Common;

namespace IxreDor.Models.TurnSystem
{
    public class RangedStat : BindableBase, IRangedStat<int>
    {
        /// <summary>
        /// Shared by every holder that defaults to it, so both setters throw on it; the operators
        /// build new instances and still accept it.
        /// </summary>
        public static readonly RangedStat Empty = new RangedStat(0, 0);

        /// <summary>
        /// The parameterless constructor yields 5 to 10.
        /// </summary>
        private int _nMaximum = 10;
        private int _nMinimum = 5;

        public RangedStat() {}
        /// <summary>
        /// Assigns both bounds without the setters' ordering check, so (8, 3) stays minimum 8 and
        /// maximum 3.
        /// </summary>
        public RangedStat( int a_nMinimum, int a_nMaximum ) : this()
        {
            _nMinimum = a_nMinimum;
            _nMaximum = a_nMaximum;
        }
        public int Maximum
        {
            get { return _nMaximum; }
            set
            {
                if( ReferenceEquals(this, Empty) )
                    throw new InvalidOperationException("## RangedStat.set_Maximum: Cannot set a property on RangedStat.Empty!");

                // E.g. 5 to 10 with Maximum set to 3 lowers Minimum to 3; that setter finds
                // Minimum not above Maximum, so the calls stop.
                if( _nMaximum != value )
                {
                    _nMaximum = value;
                    RaisePropertyChanged("Maximum");

                    // make sure our maximum is at least as high as our minimum
                    if( Maximum < Minimum ) Minimum = Maximum;
                }
            }
        }
        public int Minimum
        {
            get { return _nMinimum; }
            set
            {
                if( ReferenceEquals(this, Empty) )
                    throw new System.InvalidOperationException("## RangedStat.set_Minimum: Cannot set a property on RangedStat.Empty!");

                if( _nMinimum != value )
                {
                    _nMinimum = value;
                    RaisePropertyChanged("Minimum");

                    // make sure our maximum is at least as high as our minimum
                    if(Minimum > Maximum) Maximum = Minimum;
                }
            }
        }
        
        public int GetRandom(Random a_random)
        {
            // Random.Next excludes its upper bound, so 5 to 10 yields 5 through 9 and never
            // Maximum; equal bounds return Minimum.
            return a_random.Next( this.Minimum, this.Maximum );
        }

        public int GetRandom() // use the game's shared Random and call above method
        {
            return this.GetRandom( Randomizer.Current );
        }

        public override string ToString()
        {
            string strResult;
            // Ranges at or below zero on both ends print as 0, so Empty shows 0 while 5 to 10
            // shows its bounds.
            if (Minimum <= 0 && Maximum <= 0) 
                strResult = "0";
            else
                strResult = string.Format("{0} to {1}", Minimum, Maximum);

            return strResult;
        }

        public static RangedStat operator+( RangedStat a_first, RangedStat a_second)
        {
            RangedStat result = new RangedStat( a_first.Minimum + a_second.Minimum,
                                                a_first.Maximum + a_second.Maximum );

            return result;
        }
        public static RangedStat operator-( RangedStat a_first, RangedStat a_second)
        {
            // Floors keep the result usable: minimum never below 0, maximum never below 1 nor below
            // the minimum, e.g. (2 to 4) minus (3 to 6) gives 0 to 1, (5 to 10) minus (1 to 10) 4 to 4.
            int nMinimum              = Math.Max( a_first.Minimum - a_second.Minimum, 0 );
            RangedStat result         = new RangedStat( nMinimum,
                                                        Math.Max( a_first.Maximum - a_second.Maximum, Math.Max( nMinimum, 1 ) ) );

            return result;
        }
    }
}
