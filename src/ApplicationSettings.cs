/*
 * Lazily loads an ApplicationSettingsData asset from Resources on the first read of Settings and
 * caches it in a static field. LoadSettings can be called directly to reload it.
 */
using UnityEngine;

    public static class ApplicationSettings
    {
        private const string SettingsPath = "Settings/ApplicationSettings";
        static ApplicationSettingsData _settings;

        public static ApplicationSettingsData Settings
        {
            get
            {
                if (_settings == null)
                {
                    LoadSettings();
                }
                return _settings;
            }
        }

        public static void LoadSettings()
        {
                // If the asset is missing or has another type, the `as` cast yields null, so the
                // next read of Settings tries the load again.
                var settings = Resources.Load(SettingsPath) as ApplicationSettingsData;
                _settings = settings;         
        }
    }
