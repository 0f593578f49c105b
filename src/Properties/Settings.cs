using System.Collections.Specialized;
using System.Configuration;

namespace AnimeViewer.Properties
{
    public sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        public Settings()
        {
            // ViewHistory is changed in place, which Mono does not see as a change unless it is
            // set again before saving.
            SettingsSaving += (sender, e) => this["ViewHistory"] = this["ViewHistory"];
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool PreferDubs
        {
            get { return (bool)this["PreferDubs"]; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("<ArrayOfString />")]
        public StringCollection ViewHistory
        {
            get { return (StringCollection)this["ViewHistory"]; }
        }
    }
}
