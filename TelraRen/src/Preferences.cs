/*
 * Holds the program's settings as static fields, loaded from and saved to the current user's
 * registry key and a shared settings file. Refresh fills the fields from the registry, falling
 * back to defaults and to the running assembly, and Store writes the user-editable ones back. Both
 * go through GetRegValue and SetRegValue, which keep booleans as "True"/"False" strings. The four
 * hotkey properties pass every assignment through ReplaceHook, so a new hook takes over the old
 * one's handlers and registration.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;
using System.Reflection;

namespace TelraRen
{
    public class Preferences
    {
        private const string theUsualStringNothingImportant = "<SECRET_PLACEHOLDER>";

        //client data files
        public static string ApplicationDataFolderName { get { return "Qualemex"; } }

        /// <summary>
        /// A code such as "en"; Refresh sets "en" when the registry has none.
        /// </summary>
        public static string chosenLanguage;

        //System-things
        public static CultureInfo chosenCulture;

        //account and behaviour
        public static string UserNameOrEmail;
        /// <summary>
        /// Kept as plain text in memory; only the registry copy is encrypted, by Store, and
        /// decrypted again by Refresh.
        /// </summary>
        public static string UserPassword;
        public static bool StartWithWindows;
        public static bool CheckForUpdates;

        //the running program
        public static Version AppVersion;
        /// <summary>
        /// Comes from the registry when a value is there, otherwise from the last write time of the
        /// program file.
        /// </summary>
        public static DateTime AppReleaseDate;
        /// <summary>
        /// Null when the shared settings file or its AutoUpdateUri entry is missing.
        /// </summary>
        public static string AutoUpdateUri;

        //global hotkeys
        private static KeyboardHook composeItemHook;
        private static KeyboardHook createFromClipboardHook;
        private static KeyboardHook createFromSelectionHook;
        private static KeyboardHook screenCapturingHook;

        public static KeyboardHook ComposeItemHook
        {
            get { return composeItemHook; }
            set { composeItemHook = ReplaceHook(composeItemHook, value); }
        }

        public static KeyboardHook CreateFromClipboardHook
        {
            get { return createFromClipboardHook; }
            set { createFromClipboardHook = ReplaceHook(createFromClipboardHook, value); }
        }

        public static KeyboardHook CreateFromSelectionHook
        {
            get { return createFromSelectionHook; }
            set { createFromSelectionHook = ReplaceHook(createFromSelectionHook, value); }
        }

        public static KeyboardHook ScreenCapturingHook
        {
            get { return screenCapturingHook; }
            set { screenCapturingHook = ReplaceHook(screenCapturingHook, value); }
        }

        /// <summary>
        /// An equal hook keeps the current one. A different one takes over its KeyPressed handlers
        /// and its registration, so whoever subscribed never listens to an unregistered hook.
        /// </summary>
        private static KeyboardHook ReplaceHook(KeyboardHook current, KeyboardHook next)
        {
            // With no current hook there is nothing to hand over, so the new one is taken as is,
            // even when it is null.
            if (current == null)
                return next;
            if (current.Equals(next))
                return current;
            current.HandOverTo(next);
            return next;
        }

        /// <summary>
        /// Reads the preferences from the registry, and the update address from the common settings.
        /// registerHooks registers the hotkeys with the system (the clipper's start does it).
        /// </summary>
        public static void Refresh(bool registerHooks)
        {
            UserNameOrEmail = Convert.ToString(GetRegValue("UserNameOrEmail"));
            UserPassword = Decrypt(Convert.ToString(GetRegValue("UserPassword")), theUsualStringNothingImportant);
            // GetRegValue turns "True"/"False" into a bool, so a missing or other value gives null
            // and the default applies: off for startup, on for update checks.
            StartWithWindows = GetRegValue("StartWithWindows") as bool? ?? false;
            CheckForUpdates = GetRegValue("CheckForUpdates") as bool? ?? true;
            chosenLanguage = Convert.ToString(GetRegValue("Language"));
            if (chosenLanguage == "")
                chosenLanguage = "en";

            Assembly program = GetProgramAssembly();
            string version = Convert.ToString(GetRegValue("AppVersion"));
            // A stored version string takes priority over the assembly's own version; one that
            // Version cannot parse throws.
            AppVersion = version == "" ? program.GetName().Version : new Version(version);
            string releaseDate = Convert.ToString(GetRegValue("AppReleaseDate"));
            // The date is parsed with the invariant culture, so the same registry text reads alike
            // under any user culture.
            AppReleaseDate = releaseDate == "" ? File.GetLastWriteTime(program.Location)
                : DateTime.Parse(releaseDate, CultureInfo.InvariantCulture);

            Properties common = GetCommonProperties();
            string autoUpdateUri = null;
            if (common != null)
                common.TryGetValue("AutoUpdateUri", out autoUpdateUri);
            AutoUpdateUri = autoUpdateUri;

            // Each assignment runs through ReplaceHook, so a second Refresh keeps a hook that
            // Equals reports as the same and moves the handlers to a changed one.
            ComposeItemHook = ReadHook("ComposeItemHook", Keys.F9);
            CreateFromClipboardHook = ReadHook("CreateFromClipboardHook", Keys.F10);
            CreateFromSelectionHook = ReadHook("CreateFromSelectionHook", Keys.F11);
            ScreenCapturingHook = ReadHook("ScreenCapturingHook", Keys.F12);
            // When false, the settings are only reread and no key is registered with the system
            // here.
            if (registerHooks)
            {
                ComposeItemHook.Register();
                CreateFromClipboardHook.Register();
                CreateFromSelectionHook.Register();
                ScreenCapturingHook.Register();
            }
        }

        /// <summary>
        /// Writes the preferences to the registry; false (and a log entry) when it cannot.
        /// AppVersion and AppReleaseDate are the installer's to write: stored from here they would
        /// stay at this version after an update.
        /// </summary>
        public static bool Store()
        {
            try
            {
                // The writes run one after another, so if one throws, those before it stay in the
                // registry and the method returns false.
                SetRegValue("UserNameOrEmail", UserNameOrEmail);
                SetRegValue("UserPassword", Encrypt(UserPassword, theUsualStringNothingImportant));
                SetRegValue("StartWithWindows", StartWithWindows);
                SetRegValue("CheckForUpdates", CheckForUpdates);
                SetRegValue("Language", chosenLanguage);
                StoreHook("ComposeItemHook", ComposeItemHook);
                StoreHook("CreateFromClipboardHook", CreateFromClipboardHook);
                StoreHook("CreateFromSelectionHook", CreateFromSelectionHook);
                StoreHook("ScreenCapturingHook", ScreenCapturingHook);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogException("Cannot store the preferences.", ex);
                return false;
            }
        }

        /// <summary>
        /// A hook is kept as "modifiers,key" (the Keys values); the default is Ctrl + Shift + defaultKey.
        /// </summary>
        private static KeyboardHook ReadHook(string name, Keys defaultKey)
        {
            string value = Convert.ToString(GetRegValue(name));
            // An empty value gives Ctrl+Shift plus the default key; for ComposeItemHook StoreHook
            // then saves "196608,120" (Control 131072 plus Shift 65536, and F9 is 120).
            if (value == "")
                return new KeyboardHook(Keys.Control | Keys.Shift, defaultKey);
            string[] parts = value.Split(',');
            // A value without a comma or with non-numeric parts throws here, and the exception
            // leaves Refresh.
            return new KeyboardHook((Keys)int.Parse(parts[0]), (Keys)int.Parse(parts[1]));
        }

        private static void StoreHook(string name, KeyboardHook hook)
        {
            // Writes the numeric Keys values in the form ReadHook parses back.
            SetRegValue(name, string.Format("{0},{1}", (int)hook.Modifiers, (int)hook.Key));
        }

        private static Assembly GetProgramAssembly()
        {
            // GetEntryAssembly returns null when the process was not started from a managed entry
            // point, so the assembly holding this class is used then.
            return Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
        }

        //start with Windows
        /// <summary>
        /// A plain shortcut file, which Windows runs from the Startup folder: an Internet shortcut
        /// (.url) to the program. Mono has no Startup folder (""), so there it is the freedesktop
        /// autostart entry (~/.config/autostart/Qualemex.desktop) instead.
        /// </summary>
        private static string GetStartupShortcutPath()
        {
            string startup = Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            // An empty Startup path sends the entry to the autostart folder under the user's
            // application data.
            if (startup == "")
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "autostart", ApplicationDataFolderName + ".desktop");
            return Path.Combine(startup, ApplicationDataFolderName + ".url");
        }

        public static bool existsShortcutInStartup()
        {
            return File.Exists(GetStartupShortcutPath());
        }

        public static void createShortcutInStartup()
        {
            string shortcut = GetStartupShortcutPath();
            string program = GetProgramAssembly().Location;
            string content = shortcut.EndsWith(".url")
                ? "[InternetShortcut]\r\nURL=" + new Uri(program).AbsoluteUri + "\r\n"
                : "[Desktop Entry]\nType=Application\nName=Qualemex\nPath=" + Path.GetDirectoryName(program)
                    + "\nExec=env MONO_IOMAP=all mono \"" + program + "\"\n";
            // The folder is created when it is missing, which the autostart folder may be.
            Directory.CreateDirectory(Path.GetDirectoryName(shortcut));
            File.WriteAllText(shortcut, content);
        }

        public static void deleteShortcutFromStartup()
        {
            // File.Delete does nothing when the file is already gone.
            File.Delete(GetStartupShortcutPath());
        }

        //registry
        private static RegistryKey GetApplicatonRegistryKey()
        {
            RegistryKey rk = Registry.CurrentUser;
            string subKey = "SOFTWARE\\Qualemex";
            // Opened writable so the same key serves SetRegValue, and created under
            // HKEY_CURRENT_USER on first use; the caller closes the returned key.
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
            using (RegistryKey sk1 = rk.OpenSubKey(subKey, true))
                return sk1 != null;
        }

        public static void SetRegValue(string name, object value)
        {
            RegistryKey rk = GetApplicatonRegistryKey();

            if (value is bool)
            {
                // Booleans go in as the strings "True"/"False", which GetRegValue turns back into
                // bool.
                rk.SetValue(name, value.ToString(), RegistryValueKind.String);
                rk.Close();
                return;
            }
            if (value is string)
            {
                rk.SetValue(name, value, RegistryValueKind.String);
                rk.Close();
                return;
            }
            // Anything that is neither a bool nor a string is written as a DWORD, so it must be an
            // integer value.
            rk.SetValue(name, value, RegistryValueKind.DWord);
            rk.Close();
        }

        public static object GetRegValue(string name)
        {
            RegistryKey rk = GetApplicatonRegistryKey();
            object value = rk.GetValue(name);
            rk.Close();

            if (value is string)
            {
                string val = (string)value;
                // Only these exact spellings become bool; "true" or "1" come back as strings.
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
            // The MD5 hash of the key gives 16 bytes, which TripleDES uses as its key, so Decrypt
            // must be given the same key string.
            keyArray = hashmd5.ComputeHash(UTF8Encoding.UTF8.GetBytes(key));

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider();
            tdes.Key = keyArray;
            // ECB with PKCS7 padding needs no IV, so the Base64 text alone is enough to decrypt,
            // and equal inputs give equal outputs.
            tdes.Mode = CipherMode.ECB;
            tdes.Padding = PaddingMode.PKCS7;

            ICryptoTransform cTransform = tdes.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        public static string Decrypt(string toDecrypt, string key)
        {
            // An empty or null stored value decrypts to an empty string instead of reaching
            // FromBase64String.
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
            // Text not made by Encrypt with the same key usually makes this call throw a
            // CryptographicException for bad padding.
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
                // Load throws when the file is missing; the catch turns every failure into null,
                // which callers check for.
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
