/*
 * Keeps scenarios in the native library and passes each call straight to it. A scenario is saved
 * either with its own eight option flags (the Options entry points) or with a preset code (the
 * Preference entry points), and both kinds keep the import tree as text. GetAllScenarios parses
 * the stored list from XML and appends the editable code-less entry. GetByCode runs that whole
 * read again on each call.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace ConnectImport.Model
{
    /// <summary>
    /// Same contract as PreferencesManager: each call goes to the native library, and the flags
    /// keep AddPreference's order.
    /// </summary>
    public static class ScenariosManager
    {
        /// <summary>
        /// Returns the stored scenarios as XML text with root Scenarios, which GetAllScenarios
        /// parses into a ListScenarios.
        /// </summary>
        [DllImport("ConnectImport.dll", EntryPoint = "GetAllScenarios", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        private static extern string DllGetAllScenarios();

        /// <summary>
        /// The bools are marshalled as 4-byte Win32 BOOL values in exactly this order, so a swapped
        /// argument sets the wrong option without any error.
        /// </summary>
        [DllImport("ConnectImport.dll", EntryPoint = "AddScenarioOptions", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        private static extern string DllAddScenarioOptions([MarshalAs(UnmanagedType.LPWStr)] string aScenarioName,
                                                           [MarshalAs(UnmanagedType.LPWStr)] string aPathToImport,
                                                           [MarshalAs(UnmanagedType.LPWStr)] string aImportTree,
                                                           [MarshalAs(UnmanagedType.Bool)] bool aWithUpdate,
                                                           [MarshalAs(UnmanagedType.Bool)] bool aMakeHisto,
                                                           [MarshalAs(UnmanagedType.Bool)] bool a4DigitYear,
                                                           [MarshalAs(UnmanagedType.Bool)] bool aCalcAnciennete,
                                                           [MarshalAs(UnmanagedType.Bool)] bool aAlwaysCreateEvt,
                                                           [MarshalAs(UnmanagedType.Bool)] bool aImportVentilAnnulRemp,
                                                           [MarshalAs(UnmanagedType.Bool)] bool aDeleteAfterImport,
                                                           [MarshalAs(UnmanagedType.Bool)] bool aUpdateDates);

        /// <summary>
        /// Here the tree comes after the preset code, while in the options variant it comes before
        /// the flags.
        /// </summary>
        [DllImport("ConnectImport.dll", EntryPoint = "AddScenarioPreference", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        [return: MarshalAs(UnmanagedType.LPWStr)]
        private static extern string DllAddScenarioPreference([MarshalAs(UnmanagedType.LPWStr)] string aScenarioName,
                                                              [MarshalAs(UnmanagedType.LPWStr)] string aPathToImport,
                                                              [MarshalAs(UnmanagedType.LPWStr)] string aPreferenceCode,
                                                              [MarshalAs(UnmanagedType.LPWStr)] string aImportTree);

        /// <summary>
        /// Same argument list as DllAddScenarioOptions with the scenario code in front, and nothing
        /// is returned.
        /// </summary>
        [DllImport("ConnectImport.dll", EntryPoint = "UpdateScenarioOptions", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern void DllUpdateScenarioOptions([MarshalAs(UnmanagedType.LPWStr)] string aScenarioCode,
                                                            [MarshalAs(UnmanagedType.LPWStr)] string aScenarioName,
                                                            [MarshalAs(UnmanagedType.LPWStr)] string aPathToImport,
                                                            [MarshalAs(UnmanagedType.LPWStr)] string aImportTree,
                                                            [MarshalAs(UnmanagedType.Bool)] bool aWithUpdate,
                                                            [MarshalAs(UnmanagedType.Bool)] bool aMakeHisto,
                                                            [MarshalAs(UnmanagedType.Bool)] bool a4DigitYear,
                                                            [MarshalAs(UnmanagedType.Bool)] bool aCalcAnciennete,
                                                            [MarshalAs(UnmanagedType.Bool)] bool aAlwaysCreateEvt,
                                                            [MarshalAs(UnmanagedType.Bool)] bool aImportVentilAnnulRemp,
                                                            [MarshalAs(UnmanagedType.Bool)] bool aDeleteAfterImport,
                                                            [MarshalAs(UnmanagedType.Bool)] bool aUpdateDates);

        /// <summary>
        /// The strings after the scenario code keep the order of the preset add variant: name,
        /// path, preset code, tree.
        /// </summary>
        [DllImport("ConnectImport.dll", EntryPoint = "UpdateScenarioPreference", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern void DllUpdateScenarioPreference([MarshalAs(UnmanagedType.LPWStr)] string aScenarioCode,
                                                               [MarshalAs(UnmanagedType.LPWStr)] string aScenarioName,
                                                               [MarshalAs(UnmanagedType.LPWStr)] string aPathToImport,
                                                               [MarshalAs(UnmanagedType.LPWStr)] string aPreferenceCode,
                                                               [MarshalAs(UnmanagedType.LPWStr)] string aImportTree);

        [DllImport("ConnectImport.dll", EntryPoint = "DeleteScenario", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern void DllDeleteScenario([MarshalAs(UnmanagedType.LPWStr)] string aScenarioCode);

        /// <summary>
        /// Appends a code-less entry after the stored scenarios, with no folder and all flags false.
        /// </summary>
        public static ListScenarios GetAllScenarios()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(ListScenarios));
            // Deserialize throws on text that is not a valid Scenarios document, and nothing here
            // catches it.
            ListScenarios listScenarios = (ListScenarios)serializer.Deserialize(new StringReader(DllGetAllScenarios()));
            // This entry is built again on every call and never stored. Its Code is "", so
            // Scenario.IsEditable is true for it, and since it is appended last, GetByCode("")
            // returns it even when a stored scenario also has an empty code.
            listScenarios.Add(new Scenario { Nom = "Personnalisé" });
            return listScenarios;
        }
        /// <summary>
        /// The names differ from the native parameters but the positions match: Update goes to
        /// aWithUpdate, UpdateHistory to aMakeHisto, CalcLengthService to aCalcAnciennete,
        /// CancelAndReplaceAnalyticalBreakdown to aImportVentilAnnulRemp. The native string is
        /// returned unchanged.
        /// </summary>
        public static string AddScenario(string Name, string PathToImport, string ImportTree,
                                         bool Update, bool UpdateHistory, bool FourDigitYear, bool CalcLengthService,
                                         bool AlwaysCreateEvent, bool CancelAndReplaceAnalyticalBreakdown, bool DeleteAfterImport, bool UpdateDates)
        {
            return DllAddScenarioOptions(Name, PathToImport, ImportTree, Update, UpdateHistory, FourDigitYear, CalcLengthService,
                                         AlwaysCreateEvent, CancelAndReplaceAnalyticalBreakdown, DeleteAfterImport, UpdateDates);
        }
        /// <summary>
        /// The overload is picked by argument count: with four strings the call goes to the preset
        /// entry point, so pass the preset code before the tree.
        /// </summary>
        public static string AddScenario(string Name, string PathToImport, string PreferenceCode, string ImportTree)
        {
            return DllAddScenarioPreference(Name, PathToImport, PreferenceCode, ImportTree);
        }
        /// <summary>
        /// Rewrites the scenario named by Code, with the flags in the same order as the options
        /// AddScenario.
        /// </summary>
        public static void UpdateScenario(string Code, string Name, string PathToImport, string ImportTree,
                                          bool Update, bool UpdateHistory, bool FourDigitYear, bool CalcLengthService,
                                          bool AlwaysCreateEvent, bool CancelAndReplaceAnalyticalBreakdown, bool DeleteAfterImport, bool UpdateDates)
        {
            DllUpdateScenarioOptions(Code, Name, PathToImport, ImportTree, Update, UpdateHistory, FourDigitYear, CalcLengthService,
                                     AlwaysCreateEvent, CancelAndReplaceAnalyticalBreakdown, DeleteAfterImport, UpdateDates);
        }
        /// <summary>
        /// The four strings after Code follow the preset AddScenario overload.
        /// </summary>
        public static void UpdateScenario(string Code, string Name, string PathToImport, string PreferenceCode, string ImportTree)
        {
            DllUpdateScenarioPreference(Code, Name, PathToImport, PreferenceCode, ImportTree);
        }
        /// <summary>
        /// Only the native store changes. Lists read earlier are separate objects and still hold
        /// the scenario until GetAllScenarios is called again.
        /// </summary>
        public static void DeleteScenario(string Code)
        {
            DllDeleteScenario(Code);
        }

        /// <summary>
        /// As PreferencesManager.GetByCode: the last match wins, and no match gives null.
        /// </summary>
        public static Scenario GetByCode(string code)
        {
            // Example: with stored codes A and B plus the appended entry, GetByCode("B") gives B,
            // GetByCode("C") gives null and GetByCode("") gives the appended custom entry.
            Scenario scenario = null;
            foreach (Scenario item in GetAllScenarios())
            {
                // string.Equals is ordinal and case-sensitive, so "a" does not match "A".
                if (item.Code.Equals(code))
                    scenario = item;
            }
            return scenario;
        }
    }
}
