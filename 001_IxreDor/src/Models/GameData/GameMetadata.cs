/*
 * An ObjectDictionary of provider metadata that also carries a settable Type.
 */
using System;
using SupplamentalCL.Silverlight.Utilities;

namespace IxreDor.Models.GameData
{
    public class GameMetadata:ObjectDictionary
    {
        public Type Type { get; set; }
    }
}
