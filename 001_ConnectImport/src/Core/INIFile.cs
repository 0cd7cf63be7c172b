/*
 * Reads and writes string values in one INI file through the Win32 profile functions, using a file
 * path fixed at construction.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace ConnectImport.Core
{
    public class INIFile
    {
        public string path { get; private set; }

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        public INIFile(string INIPath)
        {
            path = INIPath;
        }

        public void IniWriteValue(string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, this.path);
        }

        public string IniReadValue(string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(255);
            // The 255-character buffer holds at most 254 characters plus the terminating null, so
            // longer values come back cut; a missing key or section yields the empty default.
            GetPrivateProfileString(Section, Key, "", temp, 255, this.path);
            return temp.ToString();
        }
    }
}
