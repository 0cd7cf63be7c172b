using ConnectImport.Core;
using System;
using System.IO;

namespace ConnectImport.Tools
{
    /// <summary>
    /// The user's settings, kept in one section of ConnectImport.ini in the application data folder.
    /// </summary>
    public static class ApplicationSettings
    {
        private const string Section = "ConnectImport";
        private static readonly INIFile iniFile = new INIFile(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ConnectImport.ini"));

        /// <summary>
        /// A missing key gives null.
        /// </summary>
        public static string GetSetting(string key)
        {
            string value = iniFile.IniReadValue(Section, key);
            return value.Equals("") ? null : value;
        }

        public static void SetSetting(string key, object value)
        {
            iniFile.IniWriteValue(Section, key, Convert.ToString(value));
        }

        /// <summary>
        /// A null value removes the key from the file.
        /// </summary>
        public static void DeleteSetting(string key)
        {
            iniFile.IniWriteValue(Section, key, null);
        }
    }
}
