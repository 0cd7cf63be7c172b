/*
 * Collects the settings for one import run and hands them to the native import calls. The source
 * is a folder, a ready tree or a scenario code, and several setters do work at once: Directory
 * scans through the DLL, PreferenceCode loads the matching preference, and ScenarioCode swaps in
 * the scenario's tree. Run then picks one of five native calls, passing the user or token password
 * and one password per company.
 */
using ConnectImport.Model;
using ConnectImport.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;

namespace ConnectImport.Core
{
    class Import
    {
        private string _preferenceCode = "";
        private string directory;
        private ImportTreeView importTree;
        private SecureString _token = new SecureString();

        public ProcDefShowProgress ShowProgress { get; set; }
        public string Directory
        {
            get { return directory; }
            set
            {
                directory = value;
                // Assigning scans the folder at once and replaces any tree set earlier through
                // ImportTreeView or ScenarioCode.
                importTree = new ImportTreeView(ConnectImportDll.GetImportTree(directory, SpcHelper.IsOnline()));
            }
        }
        public ImportTreeView ImportTreeView
        {
            get { return importTree; }
            set
            {
                importTree = value;
                // Clearing the folder keeps the folder and the tree from both describing the
                // source.
                directory = "";
            }
        }

        public Preference ImportPreference { get; set; }

        public string PreferenceCode
        {
            get { return _preferenceCode; }
            set
            {
                _preferenceCode = value;
                // GetByCode returns null when no preference has this code, which leaves
                // ImportPreference null for Run and GetOptions; an empty code picks the custom
                // entry.
                ImportPreference = PreferencesManager.GetByCode(value);
            }
        }

        public Credential UserCredential { get; set; }

        public string Token
        {         
            get 
            {
                IntPtr intptr = Marshal.SecureStringToBSTR(_token);
                string str = Marshal.PtrToStringBSTR(intptr);
                Marshal.FreeBSTR(intptr);
                return str;
            }

            set 
            {
                // Clearing first keeps an earlier token's characters from prefixing the new one; a
                // null value throws on value.Length.
                _token.Clear();
                for(int i=0; i<value.Length; i++)
                {
                    _token.AppendChar(value[i]);
                }
            }
        }
        /// <summary>
        /// Builds the bitmask read by the native Options calls, one bit per flag: Update 1,
        /// UpdateHistory 2, FourDigitYear 4, CalcLengthService 8, AlwaysCreateEvent 16,
        /// CancelAndReplaceAnalyticalBreakdown 32, DeleteAfterImport 64, UpdateDates 128. With only
        /// UpdateHistory and DeleteAfterImport set, the result is 2 + 64 = 66. ImportPreference
        /// must be set before this runs.
        /// </summary>
        private int GetOptions()
        {
            int options = 0;
            if (ImportPreference.UpdateAsBool) options++;
            if (ImportPreference.UpdateHistoryAsBool) options += 2;
            if (ImportPreference.FourDigitYearAsBool) options += 4;
            if (ImportPreference.CalcLengthServiceAsBool) options += 8;
            if (ImportPreference.AlwaysCreateEventAsBool) options += 16;
            if (ImportPreference.CancelAndReplaceAnalyticalBreakdownAsBool) options += 32;
            if (ImportPreference.DeleteAfterImportAsBool) options += 64;
            if (ImportPreference.UpdateDatesAsBool) options += 128;
            return options;
        }

        private string scenarioCode = "";
        public string ScenarioCode
        {
            get { return scenarioCode; }
            set
            {
                scenarioCode = value;
                if (!value.Equals(""))
                {
                    // The scenario's tree replaces the current one; an empty code leaves the tree
                    // untouched.
                    importTree = ScenariosManager.GetByCode(value).Children;
                }
            }
        }

        /// <summary>
        /// Yields one plain-text password per company, in the tree's order, matching the count that
        /// Run sends as arraylength.
        /// </summary>
        private string[] GetCnyPasswordList()
        {
            try
            {
                List<string> listOfPasswordCompanies = new List<string>();
                foreach (Company itemcompany in importTree.Children)
                {
                    IntPtr intptr = Marshal.SecureStringToBSTR(itemcompany.Password);
                    listOfPasswordCompanies.Add(Marshal.PtrToStringBSTR(intptr));
                    Marshal.FreeBSTR(intptr);
                }
                return listOfPasswordCompanies.ToArray();
            }
            finally
            {
            }
        }

        public bool GenerationLog { get; set; }

        public string Run()
        {
                string result;
            // With no credential set, the token stands in as the password under the login _TOK.
            if (UserCredential == null)
            {
                UserCredential = new Credential();
                UserCredential.Login = "_TOK";
                UserCredential.Password = _token;
            }
                string[] strArrayPassSoc = importTree == null ? new string[0] : GetCnyPasswordList();
                IntPtr intptrUser = Marshal.SecureStringToBSTR(UserCredential.Password);
            try
            {
                // A scenario code wins over everything else. Otherwise a null tree means a folder
                // import and a tree means a tree import. In both of those cases, an empty
                // preference code sends the options bitmask and any other code sends the code
                // itself.
                if ("" != ScenarioCode)
                {
                    result = ConnectImportDll.ImportByScenario(ScenarioCode, UserCredential.Login, Marshal.PtrToStringBSTR(intptrUser), strArrayPassSoc, strArrayPassSoc.Length, ShowProgress, GenerationLog);
                }
                else if (importTree == null)
                {
                    if ("" == ImportPreference.Code)
                    {
                        result = ConnectImportDll.ImportFolderOptions(directory, UserCredential.Login, Marshal.PtrToStringBSTR(intptrUser), strArrayPassSoc, strArrayPassSoc.Length, GetOptions(), ShowProgress, GenerationLog, SpcHelper.IsOnline());
                    }
                    else
                    {
                        result = ConnectImportDll.ImportFolderPreference(directory, UserCredential.Login, Marshal.PtrToStringBSTR(intptrUser), strArrayPassSoc, strArrayPassSoc.Length, ImportPreference.Code, ShowProgress, GenerationLog, SpcHelper.IsOnline());
                    }
                }
                else
                {
                    if ("" == ImportPreference.Code)
                    {
                        // The tree goes across as the ISO-8859-1 XML built by
                        // ImportTreeView.ToString.
                        result = ConnectImportDll.ImportByImportTreeOptions(importTree.ToString(), UserCredential.Login, Marshal.PtrToStringBSTR(intptrUser), strArrayPassSoc, strArrayPassSoc.Length, GetOptions(), ShowProgress, GenerationLog);
                    }
                    else
                    {
                        result = ConnectImportDll.ImportByImportTreePreference(importTree.ToString(), UserCredential.Login, Marshal.PtrToStringBSTR(intptrUser), strArrayPassSoc, strArrayPassSoc.Length, ImportPreference.Code, ShowProgress, GenerationLog);
                    }
                }
                return result;
            }
            finally
            {
                // Runs even when the native call throws, so the BSTR is always zeroed and released.
                Marshal.ZeroFreeBSTR(intptrUser);
            }
        }

    }
}
