using System;
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using System.Text.RegularExpressions;

namespace TelraRen.Lang
{
    public static class LocalizationEngine
    {
        public static LanguageManager m_ResourceManager = new LanguageManager();
        public static CultureInfo m_EnglishCulture = new CultureInfo("en");

        /// <summary>
        /// Normally it will just change the language with the one passed in
        /// If the language is not valid, for example en-200,
        /// it will change the language to English
        /// </summary>
        /// <param name="code">The language tag for example en-US, fr-FR and so on</param>
        public static void changeLanguage(string code)
        {
            try
            {
                m_ResourceManager.SetCulture(new CultureInfo(code));
            }
            catch (ArgumentException e1)
            {
                /** 
                 * This exception is thrown if the CultureInfo is not valid
                 * this function will fall back to English
                 */
                m_ResourceManager.SetCulture(m_EnglishCulture);
            }
        }

        public static void SetComponentName(string componentName)
        {
            m_ResourceManager.SetComponentName(componentName);

            string savedLanguage = (string)Preferences.GetRegValue("Language");
            if (string.IsNullOrEmpty(savedLanguage))
            {
                savedLanguage = "en";
            }

            //compatibility change (old language are in the form of en-US - new are en only)
            if (Regex.IsMatch(savedLanguage, "[a-z]{2}-[A-Z]{2}"))
            {
                string onlyTwoCharactersForLang = Regex.Replace(savedLanguage, "-[A-Z]{2}$", "");
                Preferences.SetRegValue("Language", onlyTwoCharactersForLang);

                savedLanguage = onlyTwoCharactersForLang;
            }

            changeLanguage(savedLanguage);
        }

        public static Language[] GetLanguagesAvailable()
        {
            string languagesParameter = GetLanguagesParameter();

            string[] idAliasPairs = languagesParameter.Split(";".ToCharArray());

            List<Language> languages = new List<Language>();
            String[] splitted;
            foreach (string idAliasPair in idAliasPairs)
            {
                splitted = idAliasPair.Split(":".ToCharArray());
                if (splitted.Length != 2)
                {
                    continue;
                }
                languages.Add(new Language(splitted[0], splitted[1]));
            }

            if (languages.Count == 0)
            {
                return new Language[] { new Language("en", "English") };
            }
            return languages.ToArray();
        }

        private static string GetLanguagesParameter()
        {
            Properties properties = TelraRen.Preferences.GetCommonProperties();

            if (properties != null && properties.ContainsKey("AppLanguages"))
            {
                return properties["AppLanguages"];
            }

            return "";
        }
    }
}
