namespace AdReporting
{
    /// <summary>
    /// Names of the ad request parameters that the request decorators fill and the URL-builder page
    /// turns into the ad URL.
    /// </summary>
    internal class RequestKeys
    {
        public const string AdUnit = "ad_unit";
        public const string Format = "format";
        public const string SdkVersion = "sdk_version";
        public const string Orientation = "orientation";
        public const string Language = "language";
        public const string Birthday = "birthday";
        public const string Gender = "gender";
        public const string Keywords = "keywords";
        public const string Location = "location";
        public const string ForceTesting = "adtest";
        public const string Extras = "extras";
        public const string DeviceId = "udid";
        public const string AppId = "app_id";
        public const string InstallId = "install_id";

        protected internal RequestKeys(nuint dummy)
        {
        }
    }
}
