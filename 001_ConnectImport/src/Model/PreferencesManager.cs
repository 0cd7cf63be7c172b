/*
 * Wraps the native preference store: reading all preferences as XML, and adding, updating and
 * deleting one by code. Each read goes back to the DLL and builds a fresh list, with a custom
 * entry that has an empty code appended to it. GetByCode searches that list, so
 * Import.PreferenceCode costs a native call every time it is set. The flags are passed by position
 * in the same order on both sides: update, history, four-digit year, length of service, always
 * create event, analytical breakdown, delete after import, update dates.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace ConnectImport.Model
{
    public static class PreferencesManager
    {
        /// <summary>
        /// EntryPoint binds the Dll-prefixed private name to the export without the prefix, leaving
        /// the plain names for the public wrappers.
        /// </summary>
        [DllImport("ConnectImport.dll", EntryPoint = "GetAllPreferences", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        private static extern string DllGetAllPreferences();

        /// <summary>
        /// Each bool crosses as a 4-byte Win32 BOOL, and the order must match the native export,
        /// since only position links them.
        /// </summary>
        [DllImport("ConnectImport.dll", EntryPoint = "AddPreference", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        private static extern string DllAddPreference([MarshalAs(UnmanagedType.LPWStr)]string aPreferenceName,
                                               [MarshalAs(UnmanagedType.Bool)] bool aWithUpdate,
                                               [MarshalAs(UnmanagedType.Bool)] bool aMakeHisto,
                                               [MarshalAs(UnmanagedType.Bool)] bool a4DigitYear,
                                               [MarshalAs(UnmanagedType.Bool)] bool aCalcAnciennete,
                                               [MarshalAs(UnmanagedType.Bool)] bool aAlwaysCreateEvt,
                                               [MarshalAs(UnmanagedType.Bool)] bool aImportVentilAnnulRemp,
                                               [MarshalAs(UnmanagedType.Bool)] bool aDeleteAfterImport,
                                               [MarshalAs(UnmanagedType.Bool)] bool aUpdateDates);

        /// <summary>
        /// Uses the same flag order as DllAddPreference, with the code of the preference to change
        /// in front; nothing is returned.
        /// </summary>
        [DllImport("ConnectImport.dll", EntryPoint = "UpdatePreference", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern void DllUpdatePreference([MarshalAs(UnmanagedType.LPWStr)] string aPreferenceCode,
                                                       [MarshalAs(UnmanagedType.LPWStr)] string aPreferenceName,
                                                       [MarshalAs(UnmanagedType.Bool)] bool aWithUpdate,
                                                       [MarshalAs(UnmanagedType.Bool)] bool aMakeHisto,
                                                       [MarshalAs(UnmanagedType.Bool)] bool a4DigitYear,
                                                       [MarshalAs(UnmanagedType.Bool)] bool aCalcAnciennete,
                                                       [MarshalAs(UnmanagedType.Bool)] bool aAlwaysCreateEvt,
                                                       [MarshalAs(UnmanagedType.Bool)] bool aImportVentilAnnulRemp,
                                                       [MarshalAs(UnmanagedType.Bool)] bool aDeleteAfterImport,
                                                       [MarshalAs(UnmanagedType.Bool)] bool aUpdateDates);

        [DllImport("ConnectImport.dll", EntryPoint = "DeletePreference", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern void DllDeletePreference([MarshalAs(UnmanagedType.LPWStr)] string aPreferenceCode);

        public static ListPreferences GetAllPreferences()
        {
            string preferences = DllGetAllPreferences();
            StringReader sr = new StringReader(preferences);
            // The framework caches the generated code for a serializer built from the type alone,
            // unlike the root-attribute serializer in ImportTreeView.
            XmlSerializer serializer = new XmlSerializer(typeof(ListPreferences));
            ListPreferences listPreferences = (ListPreferences) serializer.Deserialize(sr);
            // The appended entry has an empty Code and every flag FALSE from the Preference
            // constructor; it stands for custom settings that GetOptions turns into a bitmask.
            listPreferences.Add(new Preference { Nom = "Personnalisé" });
            return listPreferences;
        }
        public static string AddPreference(string Name,
                                            bool Update,
                                            bool UpdateHistory,
                                            bool FourDigitYear,
                                            bool CalcLengthService,
                                            bool AlwaysCreateEvent,
                                            bool CancelAndReplaceAnalyticalBreakdown,
                                            bool DeleteAfterImport,
                                            bool UpdateDates)
        {

            // Arguments go through in order, and the string from the DLL is returned unchanged.
            return DllAddPreference(Name,
                                    Update,
                                    UpdateHistory,
                                    FourDigitYear,
                                    CalcLengthService,
                                    AlwaysCreateEvent,
                                    CancelAndReplaceAnalyticalBreakdown,
                                    DeleteAfterImport,
                                    UpdateDates);
        }
        public static void UpdatePreference(string Code,
                                            string Name,
                                            bool Update,
                                            bool UpdateHistory,
                                            bool FourDigitYear,
                                            bool CalcLengthService,
                                            bool AlwaysCreateEvent,
                                            bool CancelAndReplaceAnalyticalBreakdown,
                                            bool DeleteAfterImport,
                                            bool UpdateDates)
        {

            DllUpdatePreference(Code,
                                Name,
                                Update,
                                UpdateHistory,
                                FourDigitYear,
                                CalcLengthService,
                                AlwaysCreateEvent,
                                CancelAndReplaceAnalyticalBreakdown,
                                DeleteAfterImport,
                                UpdateDates);
        }
        public static void DeletePreference(string Code)
        {
            // Only the code identifies the preference to delete.
            DllDeletePreference(Code);
        }

        /// <summary>
        /// Scans the whole list and keeps the last match, returning null when none matches. The
        /// custom entry is appended last, so GetByCode("") returns it; a null code matches nothing,
        /// because Equals(null) is false.
        /// </summary>
        public static Preference GetByCode(string code)
        {
            ListPreferences preferences = GetAllPreferences();
            Preference preference = null;
            foreach (Preference item in preferences)
            {
                if (item.Code.Equals(code))
                    preference = item;
            }
            return preference;
        }
    }
}
