/*
 * Base class for game data that can be saved to and restored from bytes through a BitDictionary.
 * Subclasses override GetBinary and ConsumeBinary to write and read their own fields. ToBytes and
 * FromBytes only convert between the dictionary and raw bytes.
 */
using System.Diagnostics.CodeAnalysis;
using SupplamentalCL.Silverlight.Practices;
using SupplamentalCL.Utilities;


namespace IxreDor.Models.GameData
{
    public class GameObject : BindableBase, IBitConvertible
    {
        #region IBitConvertible Member

        public byte[] ToBytes()
        {
            return GetBinary().ToBytes();
        }

        public void FromBytes(byte[] a_bytes, GameStreamContext a_readContext)
        {
            this.ConsumeBinary(new BitDictionary(a_bytes), a_readContext);
        }
        public virtual BitDictionary GetBinary()
        {
            // The base class writes no fields, so a plain GameObject becomes an empty dictionary.
            return new BitDictionary();
        }
        public virtual void ConsumeBinary(BitDictionary a_bitDictionary, GameStreamContext a_readContext)
        {
        }
        public virtual void Load(IGameDataProvider a_gameDataProvider)
        {
        }
        void IBitConvertible.FromBytes(byte[] a_bytes, object a_readContext)
        {
            // Uses an "as" cast, so a read context of any other type reaches the typed overload as
            // null.
            this.FromBytes(a_bytes, a_readContext as GameStreamContext);
        }

        #endregion
    }
}
