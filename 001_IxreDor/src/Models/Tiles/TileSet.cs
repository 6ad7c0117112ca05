/*
 * Chooses tiles at random from a set of tile data providers, weighting each by the frequency
 * element in its XML data and returning that provider's cached Tile. Filtering on the TileType
 * metadata serves both a one-off pick and a narrower TileSet. As an ITileProvider, the set yields
 * a new random pick on every Create.
 */
using System.Collections.Generic;
using System.Linq;
using SupplamentalCL.Silverlight.Linq;
using System.IO;
using IxreDor.Models.Common;

namespace IxreDor.Models.Tiles
{
	public class TileSet
        : ITileSet
        , ITileProvider
	{
        readonly IEnumerable<TileDataProvider> _tileDataProviders = null;

		public TileSet(IEnumerable<TileDataProvider> a_tileDataProviders)
        {
            _tileDataProviders = a_tileDataProviders;
        }

        public Tile CreateRandom()
        {
            TileDataProvider tileDataProvider = _tileDataProviders.PickWeighted<TileDataProvider>(SelectFrequency, Randomizer.Current);
            return tileDataProvider.CachedObject;
        }

        public Tile CreateRandom(TileType a_tileType)
        {
            IEnumerable<TileDataProvider> qTileDataProviders = from qTileDataProvider in _tileDataProviders
                                                              where qTileDataProvider.Metadata.GetValue("TileType", TileType.Empty) == a_tileType
                                                              select qTileDataProvider;
            TileDataProvider tileDataProvider = qTileDataProviders.PickWeighted(SelectFrequency, Randomizer.Current);
            return tileDataProvider.CachedObject;
        }

        /// <summary>
        /// A null provider, null data or a missing frequency element all give weight 0; the
        /// nullable cast of a missing element yields null rather than throwing.
        /// </summary>
        public double SelectFrequency(TileDataProvider a_tileDataProvider)
        {
            if (a_tileDataProvider == null)
                return 0;
            if (a_tileDataProvider.Data == null)
                return 0;
            double? frequency = (double?)a_tileDataProvider.Data.Element("frequency");
            return frequency ?? 0;
        }

        public TileSet CreateTileSet(TileType a_tileType)
        {
            // The new set wraps a deferred LINQ query, so it re-filters the original providers
            // each time it is enumerated instead of holding a snapshot.
            IEnumerable<TileDataProvider> qTileDataProvider = from tileDataProvider in _tileDataProviders
                                                              where tileDataProvider.Metadata.GetValue("TileType", TileType.Empty) == a_tileType
                                                              select tileDataProvider;
            return new TileSet(qTileDataProvider);
        }

        Tile ITileProvider.Create()
        {
            return this.CreateRandom();
        }
    }
}
