using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

namespace TelraRen
{
    public class Preferences
    {
        private const string theUsualStringNothingImportant = "<SECRET_PLACEHOLDER>";

        //client data files
        public static string ApplicationDataFolderName { get { return "Qualemex"; } }

        public static string chosenLanguage;

        //System-things
        public static CultureInfo chosenCulture;

        //registry
        private static RegistryKey GetApplicatonRegistryKey()
        {
            RegistryKey rk = Registry.CurrentUser;
            string subKey = "SOFTWARE\\Qualemex";
            RegistryKey sk1 = rk.OpenSubKey(subKey, true);
            if (sk1 == null)
            {
                sk1 = rk.CreateSubKey(subKey);
            }

            return sk1;
        }
        
        private static bool ExistsAppRegKey()
        {
            RegistryKey rk = Registry.CurrentUser;
            string subKey = "SOFTWARE\\Qualemex";
            RegistryKey sk1 = rk.OpenSubKey(subKey, true);
            return (sk1 == null) ? false : true;
        }

        public static void SetRegValue(string name, object value)
        {
            RegistryKey rk = GetApplicatonRegistryKey();

            if (value is bool)
            {
                rk.SetValue(name, value, RegistryValueKind.String);
                return;
            }
            if (value is string)
            {
                rk.SetValue(name, value, RegistryValueKind.String);
                return;
            }
            rk.SetValue(name, value, RegistryValueKind.DWord);
        }

        public static object GetRegValue(string name)
        {
            RegistryKey rk = GetApplicatonRegistryKey();
            object value = rk.GetValue(name);

            if (value is string)
            {
                string val = (string)value;
                if (val == "True" || val == "False")
                {
                    return val == "True";
                }
            }
            return value;
        }

        public static string Encrypt(string toEncrypt, string key)
        {
            byte[] keyArray;
            byte[] toEncryptArray = UTF8Encoding.UTF8.GetBytes(toEncrypt);

            MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
            keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        public static string Decrypt(string toDecrypt, string key)
        {
            if (string.IsNullOrEmpty(toDecrypt)) return "";

            byte[] keyArray;
            byte[] toDecryptArray = Convert.FromBase64String(toDecrypt);

            MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
            keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toDecryptArray, 0, toDecryptArray.Length);
            return UTF8Encoding.UTF8.GetString(resultArray);
        }

        public static Properties GetCommonProperties()
        {
            try
            {
                string commonAppData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\" + ApplicationDataFolderName;
                string propertiesFile = System.IO.Path.Combine(commonAppData, "app_settings.properties");
                Properties properties = new Properties();
                properties.Load(propertiesFile);

                return properties;
            }
            catch
            {
                return null;
            }
        }
    }
}
