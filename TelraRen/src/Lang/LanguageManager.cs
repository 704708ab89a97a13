/*
 * Looks up localized strings by key from two properties files: one for the chosen culture and one
 * for English as the fallback. SetCulture loads both, so the component name has to be set before
 * it for the file names to use it. GetString then reads the culture's table first and the English
 * one second, and returns an empty string when neither has the key. The language folder is worked
 * out on first use and kept.
 */
using System.IO;
using System.Globalization;
using System.Resources;

namespace TelraRen.Lang
{
    public class LanguageManager
    {
        private CultureInfo defaultCulture = new CultureInfo("en");
        private Properties defaultProperties = new Properties();
        private Properties properties = new Properties();
        private string componentName = "qualemex.util";
        private string propertiesLocation=null;
        private CultureInfo culture;

        public string GetString(string key)
        {
            if (properties.ContainsKey(key))
            {
                return properties[key];
            }

            if (defaultProperties.ContainsKey(key))
            {
                return defaultProperties[key];
            }

            return "";
        }

        public void SetCulture(CultureInfo culture)
        {
            this.culture = culture;

            properties.Load(ExtractLangFileLocation(culture));
            defaultProperties.Load(ExtractLangFileLocation(defaultCulture));
        }

        internal void SetComponentName(string componentName)
        {
            this.componentName = componentName;
        }

        private string ExtractLangFileLocation(CultureInfo culture)
        {
            string qualemexPath;
            if (propertiesLocation == null)
            {
                qualemexPath = (string)Preferences.GetRegValue("applicationPath");
                propertiesLocation = string.IsNullOrEmpty(qualemexPath) ? "language" : Path.Combine(new FileInfo(qualemexPath).Directory.FullName, "language");
            }

            // With component "x" and culture "fr" this gives "fr\x_fr.properties" under the
            // language folder.
            string propFile = string.Format("{1}\\{0}_{1}.properties", componentName, culture.Name);

            return Path.Combine(propertiesLocation, propFile);
        }
    }
}
