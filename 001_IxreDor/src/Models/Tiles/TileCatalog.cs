/*
 * Collects tile definitions from assembly resources and hands out TileSets of them, filtered by
 * group and tile type. SearchAssembly wraps each resource entry in a TileDataProvider, fills its
 * metadata, stores it and registers the catalog. The CreateTileSet overloads then query the stored
 * providers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using IxreDor.Models.Common;
using IxreDor.Models.GameData;
using IxreDor.Models.Tiles.Factories;
using SupplamentalCL.Silverlight.Extensions;
using SupplamentalCL.Silverlight.Linq;

namespace IxreDor.Models.Tiles
{
	public class TileCatalog : IGameDataCatalog
	{
		/// <summary>
		/// Contains the list of tile data sources
		/// </summary>
		private List<IGameDataProvider> _tileDataProviders = new List<IGameDataProvider>();

		/// <summary>
		/// Defines the _groupNames attribute for this <see cref="TileCatalog"/>.
		/// </summary>
		public readonly IEnumerable<String> _groupNames = null;

		public TileCatalog()
		{
			GameObjectContainer.RegisterFactory(new TileFactory());

			// Select and Distinct are deferred, so this query sees providers added later by
			// SearchAssembly; it is empty before the first search.
			this._groupNames = this._tileDataProviders.Select(tileDataProvider => tileDataProvider.GroupName).Distinct();
		}

		public IEnumerable<String> GroupNames
		{
			get { return this._groupNames; }
		}

		IEnumerable<IGameDataProvider> IGameDataCatalog.Providers
		{
			get { return this._tileDataProviders; }
		}

		public void SearchAssembly(Assembly a_assembly)
		{
			var results = from resourceName in a_assembly.GetManifestResourceNames()
						  where resourceName.Contains("Tiles.gamedata")
						  from resourceData in AssemblyGameDataProvider.FromAssemblyResource(
							  a_assembly, resourceName)
						  select new TileDataProvider(resourceData);
			// Materialised once so the metadata set below lands on the same instances that get
			// stored; enumerating the query again would build new providers.
			TileDataProvider[] tileDataProviders = results.ToArray();

			foreach (var tileDataProvider in tileDataProviders)
			{
				// Define all the attributes
				var strId = (String)tileDataProvider.Data.Attribute("id");
				var strName = (String)tileDataProvider.Data.Attribute("name");
				var strType = (String)tileDataProvider.Data.Attribute("type");
				// TileType.Empty is passed as the fallback for the type text.
				var type = strType.ToEnum(TileType.Empty);

				// build the metadata
				tileDataProvider.Metadata.SetValue("ID", strId);
				tileDataProvider.Metadata.SetValue("Name", strName);
				tileDataProvider.Metadata.SetValue("TileType", type);
				tileDataProvider.Metadata.Type = typeof(Tile);
			}

			this._tileDataProviders.AddRange(tileDataProviders);
			// Runs on every call, so searching several assemblies registers this catalog once per
			// call.
			GameObjectContainer.RegisterCatalog(this);
		}

		public TileSet CreateTileSet(String a_strGroupName, TileType a_type)
		{
			// Filters on the TileType metadata written in SearchAssembly; the query is passed to
			// TileSet unevaluated.
			var tileDataProviders = from TileDataProvider tileDataProvider in this._tileDataProviders
									where tileDataProvider.GroupName == a_strGroupName
									&& tileDataProvider.Metadata.GetValue("TileType", TileType.Empty) == a_type
									select tileDataProvider;

			return new TileSet(tileDataProviders);
		}

		public TileSet CreateTileSet(String a_strGroupName)
		{
			var tileDataProviders = from TileDataProvider tileDataProvider in this._tileDataProviders
									where tileDataProvider.GroupName == a_strGroupName
									select tileDataProvider;

			return new TileSet(tileDataProviders);
		}

		public TileSet CreateTileSet()
		{
			// Picks among the distinct group names gathered so far; before any assembly is
			// searched the list is empty.
			var strRandomGroupName = this.GroupNames.PickRandom(Randomizer.Current);

			return this.CreateTileSet(strRandomGroupName);
		}
	}
}
