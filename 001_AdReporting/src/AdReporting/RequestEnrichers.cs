/*
 * Fill an ad request's parameter dictionary, one concern per decorator: SDK version, frame
 * orientation, UI language, the app's own request fields and the device and app identifiers. The
 * composite holds the others and calls them in the order it was given. Every decorator writes by
 * indexer into the same dictionary it is handed. So a key set twice keeps the last value, and a
 * value that is absent or empty leaves its key out instead of sending an empty entry. Key names
 * come from RequestKeys.
 */
namespace AdReporting
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using GoogleAds;

    /// <summary>
    /// Runs each of its decorators in turn over the same parameters.
    /// </summary>
    internal class CompositeRequestEnricher : IAdRequestDecorator
    {
        /// <summary>
        /// Called in array order. Because each decorator writes by indexer, a later one overwrites
        /// any key an earlier one already set.
        /// </summary>
        private readonly IAdRequestDecorator[] decorators;

        /// <summary>
        /// With no arguments the array is empty and DecorateRequest adds nothing.
        /// </summary>
        public CompositeRequestEnricher(params IAdRequestDecorator[] decorators)
        {
            this.decorators = decorators;
        }

        public void DecorateRequest(AdRequest request, IDictionary<string, object> parameters)
        {
            foreach (var decorator in decorators)
            {
                decorator.DecorateRequest(request, parameters);
            }
        }

        protected internal CompositeRequestEnricher(nuint dummy)
        {
        }
    }

    /// <summary>
    /// Adds the SDK version.
    /// </summary>
    internal class VersionEnricher : IAdRequestDecorator
    {
        public VersionEnricher()
        {
        }

        public void DecorateRequest(AdRequest request, IDictionary<string, object> parameters)
        {
            // The prefix and the version are joined directly, with no separator between them.
            parameters[RequestKeys.SdkVersion] = SdkInfo.VersionPrefix + SdkInfo.Version;
        }

        protected internal VersionEnricher(nuint dummy)
        {
        }
    }

    /// <summary>
    /// Adds the orientation of the app's frame, when the app has one.
    /// </summary>
    internal class OrientationEnricher : IAdRequestDecorator
    {
        public OrientationEnricher()
        {
        }

        public void DecorateRequest(AdRequest request, IDictionary<string, object> parameters)
        {
            // When the bridge gives back null, the orientation key is left out rather than written
            // as empty.
            var frame = PhoneApplicationFrameBridge.AsPhoneFrame(System.Windows.Application.Current.RootVisual);
            if (frame != null)
            {
                parameters[RequestKeys.Orientation] = frame.Orientation.ToString();
            }
        }

        protected internal OrientationEnricher(nuint dummy)
        {
        }
    }

    /// <summary>
    /// Adds the language of the user interface.
    /// </summary>
    internal class LanguageEnricher : IAdRequestDecorator
    {
        public LanguageEnricher()
        {
        }

        public void DecorateRequest(AdRequest request, IDictionary<string, object> parameters)
        {
            // Two-letter code of the UI culture, such as "en" for en-US; the invariant culture
            // gives "iv".
            parameters[RequestKeys.Language] = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
        }

        protected internal LanguageEnricher(nuint dummy)
        {
        }
    }

    /// <summary>
    /// Adds what the app asked for in its AdRequest, with the ad unit and the format; fields the app
    /// left empty add nothing.
    /// </summary>
    internal class AdRequestEnricher : IAdRequestDecorator
    {
        private readonly IGeocoordinateFormatter locationFormatter;

        public AdRequestEnricher(IGeocoordinateFormatter locationFormatter)
        {
            this.locationFormatter = locationFormatter;
        }

        public void DecorateRequest(AdRequest request, IDictionary<string, object> parameters)
        {
            // Each field is checked on its own, so a request that sets only an ad unit yields just
            // that one key from this decorator.
            if (!string.IsNullOrEmpty(request.AdUnitId))
                parameters[RequestKeys.AdUnit] = request.AdUnitId;
            if (request.Format != null)
                parameters[RequestKeys.Format] = request.Format.Format;
            if (request.Birthday.HasValue)
                parameters[RequestKeys.Birthday] = request.Birthday.Value.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            // Gender is sent as its enum number, not its name; Unknown adds no key.
            if (request.Gender != UserGender.Unknown)
                parameters[RequestKeys.Gender] = (int)request.Gender;
            // Keywords are joined with commas and no spaces, so space and racing become
            // "space,racing"; a null or empty array adds nothing.
            if (request.Keywords != null && request.Keywords.Length > 0)
                parameters[RequestKeys.Keywords] = string.Join(",", request.Keywords);
            // The value is whatever form the formatter given to the constructor returns.
            if (request.Location != null)
                parameters[RequestKeys.Location] = locationFormatter.FormatCoordinate(request.Location);
            // Only true is written; false leaves the key absent instead of sending false.
            if (request.ForceTesting)
                parameters[RequestKeys.ForceTesting] = true;
            // A null or empty extras collection adds nothing.
            if (request.Extras != null && request.Extras.Count > 0)
                parameters[RequestKeys.Extras] = request.Extras;
        }

        protected internal AdRequestEnricher(nuint dummy)
        {
        }
    }

    /// <summary>
    /// Adds the device and app identifiers of the identification service.
    /// </summary>
    internal class ContextualAdEnricher : IAdRequestDecorator
    {
        /// <summary>
        /// Read afresh on every request, so identifiers that become available later are picked up
        /// by later requests.
        /// </summary>
        private readonly IProductInfo identification;

        public ContextualAdEnricher(IProductInfo identification)
        {
            this.identification = identification;
        }

        public void DecorateRequest(AdRequest request, IDictionary<string, object> parameters)
        {
            // Each identifier is sent only when non-empty, so a missing one drops its key instead
            // of sending an empty value.
            if (!string.IsNullOrEmpty(identification.UdID))
                parameters[RequestKeys.DeviceId] = identification.UdID;
            if (!string.IsNullOrEmpty(identification.AppId))
                parameters[RequestKeys.AppId] = identification.AppId;
            if (!string.IsNullOrEmpty(identification.InstallId))
                parameters[RequestKeys.InstallId] = identification.InstallId;
        }

        protected internal ContextualAdEnricher(nuint dummy)
        {
        }
    }
}
