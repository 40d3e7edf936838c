using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models.localization
{
    /// <summary>
    /// A string of the game in one locale (a culture name such as "fr" or "pt-BR"), found by Key.
    /// </summary>
    [ProtoContract]
    public class StaticTranslation : StaticModel
    {
        [ProtoMember(1), JsonProperty("key")]
        public string Key { get; set; }

        [ProtoMember(2), JsonProperty("locale")]
        public string Locale { get; set; }

        [ProtoMember(3), JsonProperty("value")]
        public string Value { get; set; }

        /// <summary>
        /// The cultures a player can choose: the default language first, then the other locales
        /// of the loaded strings.
        /// </summary>
        public static List<CultureInfo> CultureInfos()
        {
            var cultures = new List<CultureInfo>();
            foreach (string locale in LocalizationModel.Instance.Locales())
            {
                cultures.Add(new CultureInfo(locale));
            }
            return cultures;
        }
    }
}
