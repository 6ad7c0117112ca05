using SupplamentalCL.Silverlight.Linq;

namespace IxreDor.Models.Common
{
    ///
    /// Setting the seed (via the constructor) is unsafe!
    /// This should only be used by the game for random number generation, not to arbitrarily get nonrepeating seqeunces
    ///
    public class Randomizer : Randomer
    {
        private static Randomizer s_current = null;

        private Randomizer() { }
        private Randomizer(int a_nSeed) : base(a_nSeed) { }

        /// <summary>
        /// Lazily created on first use with no locking, so first access from two threads could
        /// build two instances.
        /// </summary>
        public static Randomizer Current
        {
            get
            {
                if (s_current == null)
                {
                    s_current = new Randomizer();
                }

                return s_current;
            }
        }
    }
}
