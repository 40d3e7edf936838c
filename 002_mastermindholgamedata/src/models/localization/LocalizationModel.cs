using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace mastermind.hol.gamedata.models.localization
{
    /// <summary>
    /// The game's strings by key: first the strings shipped with the app, then those of the
    /// loaded static data on top. Get answers in the player's culture, falling back to its
    /// language, then to the default language, then to the key itself.
    /// </summary>
    public class LocalizationModel
    {
        public const string DefaultLocale = "en";

        private static LocalizationModel _instance;

        private readonly Dictionary<string, string> _defaultStrings = new Dictionary<string, string>();
        private readonly Dictionary<string, Dictionary<string, string>> _translations =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
        private List<string> _enabledLocales;
        private readonly HashSet<string> _misses = new HashSet<string>();
        private CultureInfo _cultureInfo;

        public static LocalizationModel Instance
        {
            get { return _instance ?? (_instance = new LocalizationModel()); }
        }

        /// <summary>
        /// Raised after the player's culture changes.
        /// </summary>
        public event EventHandler LocaleChanged;

        /// <summary>
        /// When set, every key that has no string is remembered in LocalizationMisses.
        /// </summary>
        public bool RecordLocalizationMisses { get; set; }

        public IEnumerable<string> LocalizationMisses
        {
            get { return _misses; }
        }

        /// <summary>
        /// The player's culture, read from and saved to LocalizationSettings.
        /// </summary>
        public CultureInfo CultureInfo
        {
            get
            {
                if (_cultureInfo == null)
                {
                    string name = LocalizationSettings.Instance.Settings.CultureInfoName;
                    _cultureInfo = new CultureInfo(string.IsNullOrEmpty(name) ? DefaultLocale : name);
                }
                return _cultureInfo;
            }
            set
            {
                if (value == null || value.Equals(CultureInfo))
                {
                    return;
                }
                _cultureInfo = value;
                LocalizationSettings.Instance.Settings.CultureInfoName = value.Name;
                LocalizationSettings.Instance.Flush();
                if (LocaleChanged != null)
                {
                    LocaleChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Called once at start: takes the strings shipped with the app and reads the player's
        /// saved language.
        /// </summary>
        public void LoadEmbeddedStrings(IEnumerable<StaticLocalization> localizations, IEnumerable<StaticTranslation> translations)
        {
            AddStrings(localizations, translations);
            LocalizationSettings.Instance.LoadPersistentSettingsJson();
            _cultureInfo = null;
        }

        /// <summary>
        /// Adds the strings of newly loaded static data; a key already known takes the new text.
        /// </summary>
        internal void LoadStaticStrings(IEnumerable<StaticLocalization> localizations, IEnumerable<StaticTranslation> translations, IEnumerable<StaticLocaleSetting> localeSettings)
        {
            AddStrings(localizations, translations);
            _enabledLocales = localeSettings == null ? null : localeSettings.Where(x => x.Enabled && !string.IsNullOrEmpty(x.Locale)).Select(x => x.Locale).ToList();
        }

        private void AddStrings(IEnumerable<StaticLocalization> localizations, IEnumerable<StaticTranslation> translations)
        {
            if (localizations != null)
            {
                foreach (StaticLocalization localization in localizations)
                {
                    if (localization.Key != null)
                    {
                        _defaultStrings[localization.Key] = localization.Value;
                    }
                }
            }
            if (translations != null)
            {
                foreach (StaticTranslation translation in translations)
                {
                    if (translation.Key == null || string.IsNullOrEmpty(translation.Locale))
                    {
                        continue;
                    }
                    Dictionary<string, string> strings;
                    if (!_translations.TryGetValue(translation.Locale, out strings))
                    {
                        strings = new Dictionary<string, string>();
                        _translations.Add(translation.Locale, strings);
                    }
                    strings[translation.Key] = translation.Value;
                }
            }
        }

        /// <summary>
        /// The locale names players can choose: the default first, then the enabled locales of the
        /// static data, or every locale of the loaded translations when the data names none.
        /// </summary>
        internal List<string> Locales()
        {
            var locales = new List<string> { DefaultLocale };
            IEnumerable<string> others = _enabledLocales != null && _enabledLocales.Count > 0 ? _enabledLocales : _translations.Keys.OrderBy(x => x, StringComparer.Ordinal);
            foreach (string locale in others)
            {
                if (!locales.Contains(locale, StringComparer.OrdinalIgnoreCase))
                {
                    locales.Add(locale);
                }
            }
            return locales;
        }

        /// <summary>
        /// The string of the key in the player's culture. A key with no string comes back as is
        /// (null as empty).
        /// </summary>
        public string Get(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            CultureInfo culture = CultureInfo;
            string value;
            if (TryGet(culture.Name, key, out value)
                || TryGet(culture.TwoLetterISOLanguageName, key, out value)
                || _defaultStrings.TryGetValue(key, out value))
            {
                return value ?? string.Empty;
            }
            if (RecordLocalizationMisses)
            {
                _misses.Add(key);
            }
            return key;
        }

        /// <summary>
        /// The string of the key with the arguments formatted into it.
        /// </summary>
        public string Get(string key, params object[] args)
        {
            string text = Get(key);
            if (args == null || args.Length == 0)
            {
                return text;
            }
            return string.Format(CultureInfo, text, args);
        }

        private bool TryGet(string locale, string key, out string value)
        {
            Dictionary<string, string> strings;
            value = null;
            return !string.IsNullOrEmpty(locale) && _translations.TryGetValue(locale, out strings) && strings.TryGetValue(key, out value);
        }
    }
}
