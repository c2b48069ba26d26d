namespace AdReporting
{
    using GoogleAds.Logging;
    using Microsoft.Phone.Info;
    using System;
    using System.IO.IsolatedStorage;
    using System.Linq;
    using System.Xml.Linq;
    using Windows.ApplicationModel;
    using Windows.Networking.Connectivity;

    /// <summary>Provides the unique id</summary>
    internal class AdvertisingIdentityProvider : IProductInfo
    {
        #region Constants

        private const string applicationId = "userIdentifier";
        private const string platform = "windows_admob";
        private const string anid = "ANID2";
        private const string deviceUniqueId = "DeviceUniqueId";
        private const int guidHexLength = 32;
        private const int anidPrefixLength = 2;

        #endregion Constants

        #region Fields

        private static readonly ILogger logger = LogManager.GetLogger(typeof(AdvertisingIdentityProvider));
        private readonly IPathResolver pathResolver;

        private string appId = "";
        private string uniqueId = "";
        private string installId = "";

        #endregion Fields

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="AdvertisingIdentityProvider"/> class.</summary>
        /// <param name="pathResolver">Hasher to use, or null to use the default.</param>
        public AdvertisingIdentityProvider(IPathResolver pathResolver = null)
        {
            // A null argument falls back to SHA-1 hashing, so pathResolver is never null after
            // construction.
            this.pathResolver = pathResolver ?? new Sha1Hasher();
        }

        #endregion Constructors

        #region Delegates

        /// <summary>Tries to get an identifier.</summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>true if the identifier could be figured out; otherwise false.</returns>
        internal delegate bool ListenerItem(out string identifier);

        #endregion Delegates

        #region Properties

        /// <summary>Gets the hashed unique id</summary>
        public string UdID
        {
            get { return this.uniqueId; }
        }

        /// <summary>Gets the stored application id</summary>
        public string InstallId
        {
            get { return this.installId; }
        }

        /// <summary>Gets the advertising id</summary>
        public string AppId
        {
            get { return this.appId; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Resolves the identifiers used to intelligently track.
        /// </summary>
        /// <returns>This provider.</returns>
        public AdvertisingIdentityProvider Initialize()
        {
            // The raw user identifier is never exposed. Only its hash, computed with the platform
            // string as the second argument, is stored. If no source yields a value, uniqueId
            // stays an empty string.
            var getUniqueId = this.ResolveUserIdentifier();
            if (!string.IsNullOrEmpty(getUniqueId))
            {
                this.uniqueId = this.pathResolver.ResolvePath(getUniqueId, platform);
            }

            // AppId is the host or package id, and InstallId the per-install GUID.
            this.appId = this.ResolveAdvertisingId();
            this.installId = this.ResolveDeviceId();

            return this;
        }

        /// <summary>Gets the stored application id.</summary>
        /// <returns>The stored application id.</returns>
        protected virtual string ResolveDeviceId()
        {
            return this.ResolveFirstAvailable(this.GetOrCreateAppGuid);
        }

        /// <summary>Gets the advertising id.</summary>
        /// <returns>The advertising id</returns>
        protected virtual string ResolveAdvertisingId()
        {
            return this.ResolveFirstAvailable(this.TryGetHostDeviceId, this.TryGetPackageResourceId);
        }

        /// <summary>Chains the calls.</summary>
        /// <param name="functions">The functions to try in turn.</param>
        /// <returns>The chained value</returns>
        protected virtual string ResolveFirstAvailable(params ListenerItem[] functions)
        {
            // With no functions, or if every one throws before assigning, the result is an empty
            // string.
            string output = "";
            bool resultAchieved = false;
            // Functions run in the order given, and the first one that returns true ends the loop.
            // If a function returns false, whatever it wrote to its out value stays in output
            // until a later function overwrites it.
            foreach (ListenerItem createFunction in functions)
            {
                if (resultAchieved)
                {
                    break;
                }

                // Null entries are skipped, and any exception is swallowed, so one failing source
                // never stops the chain.
                if (createFunction != null)
                {
                    try
                    {
                        resultAchieved = createFunction(out output);
                    }
                    catch
                    {
                    }
                }
            }

            return output;
        }

        /// <summary>Creates a unique user id and copies it to isolated storage.</summary>
        /// <param name="identifier">The identifier string</param>
        /// <returns>true, as the identifier is always available.</returns>
        protected virtual bool GetOrCreateAppGuid(out string identifier)
        {
            var appSettings = IsolatedStorageSettings.ApplicationSettings;

            object userIdentifier;
            // Reusing the stored value keeps the identifier stable across launches for this
            // install. A new one is created only the first time.
            if (appSettings.TryGetValue(applicationId, out userIdentifier))
            {
                identifier = userIdentifier.ToString();
            }
            else
            {
                var userId = Guid.NewGuid();
                // Format "N" gives 32 hex digits with no hyphens, for example
                // "0f8fad5bd9cb469fa16570867728950e". This matches guidHexLength.
                identifier = userId.ToString("N");
                appSettings[applicationId] = identifier; // Save Userfile id to UserIsolatedStorage
            }

            // Always true, so this source ends any chain it appears in.
            return true;
        }

        /// <summary>Gets the device id from the host.</summary>
        /// <param name="identifier">The device id string.</param>
        /// <returns>true if the device id could be figured out; otherwise false.</returns>
        protected virtual bool TryGetHostDeviceId(out string identifier)
        {
            bool result;
            try
            {
                // Any failure here is logged at trace level and reported as false, letting the
                // next source be tried.
                identifier = InstanceProvider.Instance.DeviceId.ToString();
                result = true;
            }
            catch (Exception ex)
            {
                logger.LogTrace("Error getting host device id information", ex);
                identifier = "";
                result = false;
            }

            return result;
        }

        /// <summary>Gets the resource id from the package.</summary>
        /// <param name="identifier">The resource id string.</param>
        /// <returns>true if the resource id could be figured out; otherwise false.</returns>
        protected virtual bool TryGetPackageResourceId(out string identifier)
        {
            // There is no local catch. An exception propagates to ResolveFirstAvailable, which
            // swallows it and leaves the result empty.
            identifier = Package.Current.Id.ResourceId;
            return true;
        }

        /// <summary>Reads the product type from the platform metadata.</summary>
        /// <param name="identifier">The product type.</param>
        /// <returns>true if the product type could be figured out; otherwise false.</returns>
        protected virtual bool TryGetXmlAttributeValue(out string identifier)
        {
            try
            {
                var platformMetaData = InstanceProvider.Instance.GetDeviceName();
                var xd = XElement.Parse(platformMetaData);
                identifier = xd.Attribute("productType").Value;
                return true;
            }
            catch (Exception ex)
            {
                logger.LogTrace("Error getting SdkInfo productType information", ex);
                identifier = "";
                return false;
            }
        }

        /// <summary>Gets the id of the first network adapter.</summary>
        /// <param name="identifier">The unique id.</param>
        /// <returns>true if the unique id could be figured out; otherwise false.</returns>
        protected virtual bool TryGetNetworkAdapterId(out string identifier)
        {
            try
            {
                var connectionProfiles = NetworkInformation.GetConnectionProfiles();
                // This throws when there are no connection profiles, and the catch below turns
                // that into false.
                var adapter = connectionProfiles[0].NetworkAdapter;
                var networkAdapterId = adapter.NetworkAdapterId;

                // Format "N" gives 32 hex digits, the same shape as the stored app GUID.
                identifier = networkAdapterId.ToString("N");

                return true;
            }
            catch (Exception ex)
            {
                logger.LogTrace("Error getting device identifier information", ex);
                identifier = "";
                return false;
            }
        }

        /// <summary>Gets the ANID from the user extended properties.</summary>
        /// <param name="identifier">The unique id.</param>
        /// <returns><c>true</c>, if the unique id could be figured out; otherwise <c>false</c>.</returns>
        protected bool TryGetAnidFromUserProperties(out string identifier)
        {
            object anidObj;
            if (UserExtendedProperties.TryGetValue(anid, out anidObj))
            {
                if (anidObj != null)
                {
                    // An ANID reads "A=<32 hex digits>&E=...&W=...": the id follows the "A=" prefix.
                    if (anidObj.ToString().Length >= anidPrefixLength + guidHexLength)
                    {
                        identifier = anidObj.ToString().Substring(anidPrefixLength, guidHexLength);
                        return true;
                    }
                }
            }

            identifier = "";
            return false;
        }

        /// <summary>Gets the static unique id from the device.</summary>
        /// <param name="uniqueDeviceId"> A unique id to populate.</param>
        /// <returns>true if the unique id could be figured out; otherwise false.</returns>
        protected bool TryGetDeviceExtendedProperty(out string uniqueDeviceId)
        {
            object id;
            if (DeviceExtendedProperties.TryGetValue(deviceUniqueId, out id))
            {
                // The property is the device's id bytes, written as hex.
                uniqueDeviceId = BitConverter.ToString((byte[])id).Replace("-", string.Empty);
                return true;
            }

            uniqueDeviceId = "";
            return false;
        }

        /// <summary>Gets the first available user identifier.</summary>
        /// <returns>The user identifier, or an empty string.</returns>
        protected string ResolveUserIdentifier()
        {
            // Order sets the preference: the user property first, then the device property, then
            // the first network adapter.
            return this.ResolveFirstAvailable(this.TryGetAnidFromUserProperties, this.TryGetDeviceExtendedProperty, this.TryGetNetworkAdapterId);
        }

        #endregion Methods
    }
}
