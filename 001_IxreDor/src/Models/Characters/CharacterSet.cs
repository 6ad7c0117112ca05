/*
 * Produces characters from a fixed list of providers and a factory supplied by the catalog. Each
 * pick is weighted by SelectInverseOfLevel. The created character's level is then randomised from
 * the player and map levels. The ICharacterSet members forward to the typed methods, so callers of
 * either interface get the same behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IxreDor.Models.GameData;

using SupplamentalCL.Silverlight.Linq;
using IxreDor.Models.Common;
using IxreDor.Models.TurnSystem;

namespace IxreDor.Models.Characters
{
    public class CharacterSet<TCharacter> : ICharacterSet<TCharacter>
        where TCharacter : Character
    {
        private RangedStat _forcedLevel = null;

        private readonly IList<IGameDataProvider> _gameDataProviders;
        private readonly IGameObjectFactory _factory;


        public CharacterSet(
            IList<IGameDataProvider> a_gameDataProviders,
            IGameObjectFactory a_factory)
        {
            _gameDataProviders = a_gameDataProviders;
            _factory = a_factory;
        }


        public TCharacter CreateRandom(
            int a_playerLevel,
            int a_mapLevel)
        {
            // Each provider's weight comes from SelectInverseOfLevel, evaluated against this set's
            // list.
            var qProvider = _gameDataProviders.PickWeighted(
                SelectInverseOfLevel,
                Randomizer.Current);

            var qCharacter = _factory.Create(qProvider) as TCharacter;

            // A null result means the factory produced something that is not a TCharacter.
            if (qCharacter == null)
            {
                return default(TCharacter);
            }




            // The bounds are half the lower level and 1.2 times the higher level, both rounded up.
            // For example, player level 5 and map level 10 give min ceil(2.5)=3 and max
            // ceil(12)=12, and then 3 and 12 are passed to Randomizer.Current.Next.
            double dMinLevel = Math.Min(a_playerLevel, a_mapLevel);
            double dMaxLevel = Math.Max(a_playerLevel, a_mapLevel);
            dMinLevel = Math.Ceiling(dMinLevel * 0.5d);
            dMaxLevel = Math.Ceiling(dMaxLevel * 1.2d);

            // The values are already whole after the earlier Ceiling calls, so the casts only
            // convert them to int.
            int level = Randomizer.Current.Next(
                (int)Math.Ceiling(dMinLevel),
                (int)Math.Ceiling(dMaxLevel));

            qCharacter.Level = level;



            return qCharacter;
        }

        public IEnumerable<TCharacter> CreateRandom(int a_count, int a_playerLevel, int a_mapLevel)
        {
            var characters = new List<TCharacter>();
            // Failed creations are skipped, not retried, so the result can hold fewer than a_count
            // characters.
            for (int i = 0; i < a_count; i++)
            {
                var randomCharacter = CreateRandom(a_playerLevel, a_mapLevel);
                if (randomCharacter != null)
                {
                    characters.Add(randomCharacter);
                }
            }
            return characters.AsReadOnly();
        }

        /// <summary>
        /// The weight is the highest Level.Max in the set (a provider without it counts as -1)
        /// minus the midpoint of this provider's range. For example, with a set maximum of 10, a
        /// 2–6 definition weighs 6 and an 8–10 definition weighs 1. The maximum is recomputed on
        /// every call.
        /// </summary>
        public double SelectInverseOfLevel(IGameDataProvider a_gameDataProvider)
        {
            var level = a_gameDataProvider.Metadata.GetValue<RangedStat>("Level");

            double maxLevel =
                _gameDataProviders.Select(i => i.Metadata.GetDoubleValue("Level.Max", -1)).Max();


            return maxLevel - ((level.Maximum + level.Minimum) / 2d);
        }



        #region ICharacterSet Members

        Character ICharacterSet.CreateRandom(int a_playerLevel, int a_mapLevel)
        {
            return CreateRandom(a_playerLevel, a_mapLevel);
        }

        IEnumerable<Character> ICharacterSet.CreateRandom(int a_count, int a_playerLevel, int a_mapLevel)
        {
            return CreateRandom(a_count, a_playerLevel, a_mapLevel);
        }

        #endregion
    }
}
