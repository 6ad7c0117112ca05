using System.IO;
using System.Xml.Linq;

namespace IxreDor.Models.GameData
{
    /// <summary>
    ///     A caching game part provider.
    /// </summary>
    /// <typeparam name="TGameObject">
    ///     The type of game object the game part provider handles.
    ///     The type must be derived from <see cref="GameObject" />.
    /// </typeparam>
    public abstract class CachedGameDataProvider<TGameObject>:IGameDataProvider
        where TGameObject : GameObject
    {
        /// <summary>
        /// Every IGameDataProvider member is forwarded to this inner provider. Only the created
        /// object is cached here.
        /// </summary>
        private readonly IGameDataProvider _innerDataProvider = null;
        private TGameObject _cachedObject = null;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CachedGameDataProvider{TGameObject}" /> class.
        /// </summary>
        /// <param name="a_innerDataProvider">The inner data provider.</param>
        public CachedGameDataProvider(IGameDataProvider a_innerDataProvider)
        {
            _innerDataProvider = a_innerDataProvider;
        }

        /// <summary>
        ///     Gets the cached object. A new object is instatiated when needed.
        /// </summary>
        /// <value>The object.</value>
        public TGameObject CachedObject
        {
            get
            {
                if (_cachedObject == null) _cachedObject = CreateObject();
                return _cachedObject;
            }
        }

        /// <summary>
        ///     Inner data provider.
        /// </summary>
        protected IGameDataProvider InnerDataProvider
        {
            get
            {
                return _innerDataProvider;
            }
        }

        #region IGameDataProvider Members

        public string GroupName
        {
            get
            {
                return _innerDataProvider.GroupName;
            }
        }

        public XElement Data
        {
            get
            {
                return _innerDataProvider.Data;
            }
        }

        public string ID
        {
            get
            {
                return _innerDataProvider.ID;
            }
        }

        public string TypeName
        {
            get
            {
                return _innerDataProvider.TypeName;
            }
        }

        public GameMetadata Metadata
        {
            get
            {
                return _innerDataProvider.Metadata;
            }
        }

        public Stream GetResource(string a_strName)
        {
            return _innerDataProvider.GetResource(a_strName);
        }

        #endregion

        /// <summary>
        ///     Creates a new object.
        /// </summary>
        /// <returns>The new created object.</returns>
        protected abstract TGameObject CreateObject();
    }
}
