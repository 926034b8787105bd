/*
 * Static facade over a single XmlLocalizer, created on first use from the Languages folder beside
 * the executing assembly. Every string lookup, form localization and language switch goes through
 * that one instance, so setting the language affects all later lookups.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace HandyOutliner
{
    class Res
    {
        /// <summary>
        /// Null until the first GetLocalizer call, then shared by all members.
        /// </summary>
        private static XmlLocalizer localizer;

        internal static string GetString(string key)
        {
            return GetLocalizer().GetString(key);
        }

        internal static string GetString(string key, params object[] args)
        {
            return GetLocalizer().GetString(key, args);
        }

        internal static void Localize(Form form)
        {
            GetLocalizer().Localize(form);
        }

        internal static void Localize(UserControl userControl)
        {
            GetLocalizer().Localize(userControl);
        }

        internal static IEnumerable<string> Languages
        {
            get
            {
                return GetLocalizer().Languages;
            }
        }

        internal static void SetLanguage(string lang)
        {
            GetLocalizer().CurrentLanguage = lang;
        }

        internal static XmlLocalizer GetLocalizer()
        {
            if (localizer != null)
                return localizer;

            // Location is the full path of the executable file, so the language folder resolves
            // next to it, whatever the current working directory is.
            string exe = Assembly.GetExecutingAssembly().Location;
            string dir = Path.GetDirectoryName(exe);
            dir = Path.Combine(dir, "Languages");
            localizer = new XmlLocalizer(dir);
            return localizer;
        }

        internal static string GetNativeName(string lang)
        {
            return GetLocalizer().GetNativeName(lang);
        }

        internal static XmlLocalizer.Language GetLanguageInfo(string lang)
        {
            return GetLocalizer().GetLanguageInfo(lang);
        }
    }
}
