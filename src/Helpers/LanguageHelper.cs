using System;
using System.Collections.Generic;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Support.V7.App;
using Android.OS;
using Android.Preferences;
using Android.Content.Res;
using Android.Content.PM;

namespace _288Download.Helpers
{
    /// <summary>
    /// Maps between app languages, locale codes, display names and the end-of-data text the
    /// instrument prints in each language.
    /// </summary>
    public static class LanguageHelper
    {
        /// <summary>
        /// UNKNOWN has no entry, so indexing this or LANGUAGES_MAP with it throws
        /// KeyNotFoundException.
        /// </summary>
        public static Dictionary<LANGUAGE, CultureInfo> LOCALE_MAP = new Dictionary<LANGUAGE, CultureInfo>() {
            { LANGUAGE.ENGLISH, new CultureInfo("en") },
            { LANGUAGE.POLISH, new CultureInfo("pl") },
            { LANGUAGE.GERMAN, new CultureInfo("de") },
            { LANGUAGE.SPANISH, new CultureInfo("es") },
            { LANGUAGE.FRENCH, new CultureInfo("fr") },
            { LANGUAGE.ITALIAN, new CultureInfo("it") }
        };

        public static Dictionary<LANGUAGE, string> LANGUAGES_MAP = new Dictionary<LANGUAGE, string>() {
            { LANGUAGE.ENGLISH, "English" },
            { LANGUAGE.POLISH, "Polski" },
            { LANGUAGE.GERMAN, "Deutsch" },
            { LANGUAGE.SPANISH, "Español"},
            { LANGUAGE.FRENCH, "Français"},
            { LANGUAGE.ITALIAN, "Italiano"}
        };

        /// <summary>
        /// Same order as the LANGUAGE enum values.
        /// </summary>
        public static List<LANGUAGE> LANGUAGES_LIST = new List<LANGUAGE>()
        {
            LANGUAGE.ENGLISH,
            LANGUAGE.POLISH,
            LANGUAGE.GERMAN,
            LANGUAGE.FRENCH,
            LANGUAGE.SPANISH,
            LANGUAGE.ITALIAN
        };

        /// <summary>
        /// The order must match LANGUAGE values 0–5, because DetectIncomingLanguage casts the list
        /// index to LANGUAGE. Entries are upper case because the input is upper-cased before
        /// matching.
        /// </summary>
        private static List<string> CHECK_LIST = new List<string>()
        {
            "END OF DATA",
            "KONIEC DANYCH",
            "ENDE DER DATEN",
            "FIN DES DONNÉES",
            "FIN DE DATOS",
            "TERMINE DEI DATI"
        };

        /// <summary>
        /// Values 0–5 line up with CHECK_LIST indexes. UNKNOWN is 99 so it can never equal an
        /// index.
        /// </summary>
        public enum LANGUAGE
        {
            ENGLISH,
            POLISH,
            GERMAN,
            FRENCH,
            SPANISH,
            ITALIAN,
            UNKNOWN = 99
        }

        /// <summary>
        /// Checks to see if the complete 288 download has been received by seeing if any of the languages
        /// have been matched in the incoming string. 
        /// </summary>
        /// <param name="dataBlob">Incoming string of test data</param>
        /// <returns>Whether or not the string complete and has been fully received</returns>
        public static bool CheckEndOfData(string dataBlob)
        {
            // Upper-casing makes the match case-insensitive, accented letters included, so "fin
            // des données" matches. Null input returns false.
            dataBlob = dataBlob?.ToUpperInvariant();

            for (var i = 0; i < CHECK_LIST.Count; i++)
            {
                if (dataBlob != null && dataBlob.Contains(CHECK_LIST[i])) return true;
            }

            return false;
        }

        /// <summary>
        /// Detects which language was used for the 288's set language and returns it's LANGUAGE enum 
        /// </summary>
        /// <param name="dataBlob">Incoming string of test data</param>
        /// <returns>LANGUAGE</returns>
        public static LANGUAGE DetectIncomingLanguage(string dataBlob)
        {
            dataBlob = dataBlob?.ToUpperInvariant();

            for (var i = 0; i < CHECK_LIST.Count; i++)
            {
                // The first match wins and its index is cast directly; for example "ende der
                // daten" matches index 2 and gives GERMAN.
                if (dataBlob != null && dataBlob.Contains(CHECK_LIST[i])) return (LANGUAGE)i;
            }

            // Returned for null input or when no marker is found.
            return LANGUAGE.UNKNOWN;
        }

        /// <summary>
        /// Updates the context language to the passed in locale. If no locale is passed in, it will
        /// default to English ("en") for safe reasons.
        /// </summary>
        /// <param name="context">Context of the application</param>
        /// <param name="newLocale">New locale to update to</param>
        /// <returns>Updated Context</returns>
        public static Context GetUpdatedResources(Context context, string newLocale = "en")
        {
            var localeJava = new Java.Util.Locale(newLocale);
            // Also changes the process-wide Java default locale, not just this context.
            Java.Util.Locale.Default = localeJava;
            var resources = context.Resources;
            var configuration = new Configuration(resources.Configuration);

            // On N and later the existing resources are updated in place, and the context passed
            // in is returned.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                configuration.Locales = LocaleList.ForLanguageTags(newLocale);
                resources.UpdateConfiguration(configuration, resources.DisplayMetrics);
            }
            else if (Build.VERSION.SdkInt >= BuildVersionCodes.JellyBeanMr1)
            {
                // On JellyBeanMr1 up to N a new configuration context is returned, so callers must
                // use the return value.
                configuration.SetLocale(localeJava);
                context = context.CreateConfigurationContext(configuration);
            }
            else
            {
                configuration.Locale = localeJava;
                resources.UpdateConfiguration(configuration, resources.DisplayMetrics);
            }

            // The code is saved on every branch.
            SaveLocaleToPrefs(newLocale);

            return context;
        }

        /// <summary>
        /// Updates the default shared preference setting to the new locale
        /// </summary>
        /// <param name="newLocale">Locale language code (en, de, pl, fr, es, etc.)</param>
        public static void SaveLocaleToPrefs(string newLocale)
        {
            // Uses the application context, so any context passed to GetUpdatedResources works.
            var prefs = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            var editor = prefs.Edit();

            editor.PutString("LocaleSet", newLocale);
            editor.Apply();
        }

        /// <summary>
        /// Retrieves the current language set in the locale preference
        /// </summary>
        /// <returns>Locale language code</returns>
        public static string GetPrefLocale()
        {
            var prefs = PreferenceManager.GetDefaultSharedPreferences(Android.App.Application.Context);
            // With nothing saved, this falls back to the current system language and saves it, so
            // later reads return the same value.
            var locale = prefs.GetString("LocaleSet", Application.Context.Resources.Configuration.Locale.Language);

            SaveLocaleToPrefs(locale);

            // Apply updates the in-memory preferences at once, so this reads back the value just
            // saved.
            return prefs.GetString("LocaleSet", Application.Context.Resources.Configuration.Locale.Language);
        }
    }
}
