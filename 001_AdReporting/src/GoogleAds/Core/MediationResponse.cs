/*
 * Holds a deserialized mediation response: the ad type, an opaque qdata string, and a settings
 * object whose three URL lists are grouped by event (click, impression, no-fill), with each
 * property bound to the snake_case key in its DataMember attribute.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GoogleAds.Core
{
    [DataContract]
    internal class MediationResponse
    {
        [DataMember(Name = "ad_type")]
        public string AdType { get; set; }
        [DataMember(Name = "qdata")]
        public string QData { get; set; }
        [DataMember(Name = "settings")]
        public MediationSetting Settings { get; set; }

        public MediationResponse()
        {
        }

        /// <summary>
        /// Sets nothing, so every property stays null.
        /// </summary>
        protected internal MediationResponse(nuint dummy)
        {
        }
    }

    [DataContract]
    internal class MediationSetting
    {
        /// <summary>
        /// Any of these lists stays null when its key is absent.
        /// </summary>
        [DataMember(Name = "click_urls")]
        public List<string> ClickUrls { get; set; }
        [DataMember(Name = "imp_urls")]
        public List<string> ImpressionUrls { get; set; }
        [DataMember(Name = "nofill_urls")]
        public List<string> NoFillUrls { get; set; }

        public MediationSetting()
        {
        }

        protected internal MediationSetting(nuint dummy)
        {
        }
    }
}
