using System.Configuration;
using System.Drawing;

namespace HandyOutliner.Properties
{
    /// <summary>
    /// User-scoped settings, kept between runs by Save().
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        public Font Font
        {
            get { return (Font)this["Font"]; }
            set { this["Font"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Language
        {
            get { return (string)this["Language"]; }
            set { this["Language"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("4")]
        public int TabSize
        {
            get { return (int)this["TabSize"]; }
            set { this["TabSize"] = value; }
        }
    }
}
