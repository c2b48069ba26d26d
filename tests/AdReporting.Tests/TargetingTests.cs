/*
 * Checks how an ad request's targeting reaches the ad service as query parameters, and how the
 * user identifier is taken from a user property. The request tests load a banner, switch it to a
 * fresh unit, load the request under test and parse the query of the one ad request the service
 * recorded for that unit. The location parameter is decrypted with the key read by reflection from
 * LocationEncryptor, so that its plain text can be compared.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using AdReporting;
using GoogleAds;
using Microsoft.Phone.Info;
using Windows.Devices.Geolocation;
using Xunit;

namespace AdReporting.Tests
{
    public class TargetingTests
    {
        private static readonly string[] AppAndDeviceKeys =
            { "format", "ad_unit", "sdk_version", "orientation", "language", "udid", "app_id", "install_id" };

        [Fact]
        public void RequestTargetingReachesTheAdServiceAsRequestParameters()
        {
            var request = new AdRequest
            {
                Birthday = new DateTimeOffset(1990, 4, 21, 0, 0, 0, TimeSpan.Zero),
                Gender = UserGender.Female,
                Keywords = new[] { "space", "racing" },
                Location = new Geocoordinate
                {
                    Latitude = 37.5,
                    Longitude = -122.25,
                    Accuracy = 12.5,
                    Timestamp = new DateTimeOffset(1970, 1, 1, 0, 0, 1, TimeSpan.Zero)
                },
                ForceTesting = true
            };
            request.Extras["color"] = "blue";
            request.Extras["motto"] = "\"go\"\n\\fast";

            var query = LoadAndReadAdRequest("targeting-all", request);

            Assert.Equal("19900421", query["birthday"]);
            Assert.Equal("2", query["gender"]);
            Assert.Equal("space,racing", query["keywords"]);
            Assert.Equal("true", query["adtest"]);
            // Extras arrive as JSON, with the motto's quotes, newline and backslash escaped.
            Assert.Equal("{\"color\":\"blue\",\"motto\":\"\\\"go\\\"\\n\\\\fast\"}", query["extras"]);
            Assert.Matches("^CB4[A-Za-z0-9_-]+$", query["location"]);
            // The coordinates appear multiplied by 10^7 (37.5 gives 375000000, and -122.25 gives
            // -1222500000). The accuracy appears multiplied by 1000 as the radius (12.5 gives
            // 12500). The timestamp, one second after the epoch, appears as 1000000.
            Assert.Equal("role: 6 producer: 24 historical_role: 1 historical_producer: 12 timestamp: 1000000 " +
                         "latlng < latitude_e7: 375000000 longitude_e7: -1222500000> radius: 12500", Decrypt(query["location"]));
            Assert.Equal("320x50", query["format"]);
            Assert.Equal("afma-sdk-w-v6.3.0", query["sdk_version"]);
            Assert.Equal("PortraitUp", query["orientation"]);
            Assert.Equal(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, query["language"]);
            // These values depend on the device and the install, so only their presence is
            // checked.
            Assert.All(new[] { "udid", "app_id", "install_id" }, key => Assert.False(string.IsNullOrEmpty(query[key]), key));
        }

        [Fact]
        public void RequestWithoutTargetingCarriesOnlyTheAppAndDeviceParameters()
        {
            var query = LoadAndReadAdRequest("targeting-none", new AdRequest());

            // Sorting both sides means order doesn't matter, but any missing or extra parameter
            // still fails the check.
            Assert.Equal(AppAndDeviceKeys.OrderBy(k => k), query.AllKeys.OrderBy(k => k));
        }

        [Fact]
        public void AnidUserPropertyGivesTheUserIdentifier()
        {
            UserExtendedProperties.SetValue("ANID2", "A=0123456789ABCDEF0123456789ABCDEF&E=1a2&W=1");
            // The property is removed in finally, so later tests never see it.
            try
            {
                var resolver = new CapturingResolver();
                new AdvertisingIdentityProvider(resolver).Initialize();
                // The resolver is expected to receive the property's A field and a fixed second
                // argument.
                Assert.Equal(new[] { "0123456789ABCDEF0123456789ABCDEF", "windows_admob" }, resolver.Arguments);
            }
            finally
            {
                UserExtendedProperties.RemoveValue("ANID2");
            }
        }

        /// <summary>
        /// Loads the request in a banner under a unit of its own (after the banner's first load, which
        /// its size starts) and returns the query of the ad request that reached the ad service.
        /// </summary>
        private static NameValueCollection LoadAndReadAdRequest(string unit, AdRequest request)
        {
            var banner = Banner.Show("before-" + unit, AdFormats.Banner);
            banner.WaitFor("ReceivedAd");
            Phone.UI(() =>
            {
                banner.View.AdUnitID = unit;
                banner.View.LoadAd(request);
            });
            // The first load's hit never matches, because "ad_unit=before-targeting-all" does not
            // contain "ad_unit=targeting-all". Single then fails if the request was sent twice.
            Phone.WaitFor(() => Phone.Hits("/ad?").Any(h => h.Contains("ad_unit=" + unit)), "the ad request of " + unit);
            var hit = Phone.Hits("/ad?").Single(h => h.Contains("ad_unit=" + unit));
            // ParseQueryString also URL-decodes each value.
            return HttpUtility.ParseQueryString(hit.Substring("/ad?".Length));
        }

        /// <summary>The ad service's side: "CB4", then the IV and the AES cipher text in URL-safe base64.</summary>
        private static string Decrypt(string location)
        {
            string base64 = location.Substring(3).Replace('-', '+').Replace('_', '/');
            // Padding rounds the length up to a multiple of four; 22 characters become 24, with
            // two '='.
            byte[] bytes = Convert.FromBase64String(base64.PadRight((base64.Length + 3) / 4 * 4, '='));
            using (var aes = Aes.Create())
            {
                aes.Key = (byte[])typeof(LocationEncryptor).GetField("Key", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                // The first 16 bytes are the IV, and the rest is the CBC cipher text.
                return Encoding.UTF8.GetString(aes.DecryptCbc(bytes.AsSpan(16), bytes.AsSpan(0, 16)));
            }
        }

        private sealed class CapturingResolver : IPathResolver
        {
            /// <summary>
            /// This is null until ResolvePath is called, and then it holds that call's arguments.
            /// </summary>
            public string[] Arguments;

            public string ResolvePath(string basePath, string relativePath)
            {
                Arguments = new[] { basePath, relativePath };
                return "hashed";
            }
        }
    }
}
