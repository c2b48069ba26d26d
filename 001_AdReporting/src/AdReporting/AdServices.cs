namespace AdReporting
{
    /// <summary>
    /// The services every ad request shares: the device identification and the decorator that fills
    /// the request parameters.
    /// </summary>
    internal static class AdServices
    {
        static AdServices()
        {
            IdentificationService = new AdvertisingIdentityProvider().Initialize();
            RequestModifier = new CompositeRequestEnricher(
                new VersionEnricher(),
                new OrientationEnricher(),
                new LanguageEnricher(),
                new AdRequestEnricher(new LocationEncryptor(new LocationQueryFormatter())),
                new ContextualAdEnricher(IdentificationService));
        }

        public static IProductInfo IdentificationService { get; private set; }

        public static IAdRequestDecorator RequestModifier { get; private set; }
    }
}
