/*
 * Defines a map tile built from an XML element. Load reads its id, name and type attributes and
 * builds one weighted Sprite for each floor child whose resource stream can be opened. Type alone
 * decides whether the tile blocks movement and sight and whether it leaves the map. FloorImage
 * picks among the loaded sprites on each read. As an ITileProvider the tile hands out itself, so
 * every caller of Create shares one instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using IxreDor.Models.GameData;
using SupplamentalCL.Silverlight.Extensions;
using IxreDor.Models.Common;
using IxreDor.Models.Graphics;
using SupplamentalCL.Silverlight.Interfaces;
using SupplamentalCL.Silverlight.Linq;
using System.Xml.Linq;
using System.IO;

namespace IxreDor.Models.Tiles
{
	public class Tile 
		: GameVisual
        , IIdentified<string>
        , ITileProvider
	{
        public const int Width = 64;
        public const int Height = 64;

        public Tile()
		{
            
		}

        string _strID = String.Empty;
        public string ID
        {
            get
            {
                Debug.Assert(_strID != null);
                return _strID;
            }
            set
            {
                _strID = value;
            }
        }

        string _strName = String.Empty;
        public string Name
        {
            get
            {
                Debug.Assert(_strName != null);
                return _strName;
            }

            set
            {
                _strName = value;
            }
        }

        private TileType _type = TileType.Wall;
        public TileType Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        private List<Sprite> _floorImages = new List<Sprite>();
        /// <summary>
        /// Each read may return a different sprite: with one image it is returned directly,
        /// otherwise the choice goes to PickWeighted with the shared Randomizer, using the Weight
        /// each sprite got in Load.
        /// </summary>
        public Sprite FloorImage
        {
            get
            {
                if (_floorImages.Count == 1)
                    return _floorImages[0];

                return _floorImages.PickWeighted<Sprite>(Randomizer.Current);
            }
        }



        public bool Blocks
        {
            get
            {
                // Floor, UpStair, DownStair and Portal are passable; every other type blocks,
                // including the default Wall and the Empty fallback used by Load.
                if (Type == TileType.Floor)
                    return false;
                else if (Type == TileType.UpStair)
                    return false;
                else if (Type == TileType.DownStair)
                    return false;
                else if (Type == TileType.Portal)
                    return false;
                return true;
            }
        }

        public bool IsMapExit
        {
            get
            {
                return Type == TileType.DownStair || Type == TileType.UpStair || Type == TileType.Portal;
            }
        }

        public bool IsOpaque
        {
            get
            {
                // Opacity mirrors blocking, so a tile that can be walked on can also be seen
                // through, and one that blocks also hides what is behind it.
                return Blocks;
            }
        }



        public override void Load(IGameDataProvider a_gameDataProvider)
        {
            XElement element = a_gameDataProvider.Data;

            ID = (string)element.Attribute("id");

            Name = (string)element.Attribute("name");

            // TileType.Empty is the fallback passed to ToEnum, and Blocks treats Empty as solid.
            Type = ((string)element.Attribute("type")).ToEnum<TileType>(TileType.Empty);

            // Floor images are appended, not replaced, so loading the same tile twice duplicates
            // its list. The text of each floor element names a resource, and an element whose
            // stream comes back null is skipped.
            foreach (XElement image in element.Elements("floor"))
			{
                Stream stream = a_gameDataProvider.GetResource((string)image);
                if (stream == null)
                    continue;
                Sprite floorImage = new Sprite(stream);
                XAttribute weightAttribute = image.Attribute("weight");
				// An absent weight attribute counts as 1; a present one that is not a number makes
				// the explicit double conversion throw.
				if (weightAttribute == null)
					floorImage.Weight = 1;
				else
                    floorImage.Weight = (double)weightAttribute;
                _floorImages.Add(floorImage);
			}
        }

        Tile ITileProvider.Create()
        {
            return this;
        }
    }
}
