/*
 * Holds the rewards of a won fight: experience computed from the two combatants' levels, plus
 * coins and items that the caller sets.
 */
using System;
using System.Collections.Generic;
using IxreDor.Models.TurnSystem;

namespace IxreDor.Models.Items
{
    public class Winnings
    {
        private int _nExperienceGain = 0;
        private int _nCoins = 0;
        private List<Item> _lstItems = new List<Item>();

        public Winnings(IStats a_winner, IStats a_loser)
        {
            double dExperiencePoints = 35.0;
            // The cast to double happens before the division, so 5/4 gives 1.25 rather than
            // integer 1.
            double dLevelRatio = (double)a_loser.Level / a_winner.Level; // 5/4 = 1.25
            double dExperiencePointsFactor = 2.0;
            // Gain is (35 + loser level squared × 2) / 4 × level ratio, rounded up. For a loser at
            // level 5 and a winner at level 4: (35 + 50) / 4 = 21.25, then × 1.25 = 26.5625, which
            // rounds up to 27.
            double dExperienceGain = (dExperiencePoints + (a_loser.Level * a_loser.Level) * dExperiencePointsFactor) / 4.0 * dLevelRatio;
            ExperienceGain = (int)Math.Ceiling(dExperienceGain);
        }

        public int ExperienceGain
        {
            get
            {
                return _nExperienceGain;
            }
            set
            {
                _nExperienceGain = value;
            }
        }

        public int Coins
        {
            get
            {
                return _nCoins;
            }
            set
            {
                _nCoins = value;
            }
        }

        public List<Item> Items
        {
            get
            {
                return _lstItems;
            }
            set
            {
                _lstItems = value;
            }
        }
    }
}
