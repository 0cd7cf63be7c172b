/*
 * Drives the import window: it keeps the selected scenario and preference, an import folder whose
 * contents become a tree of companies and files, and an alternative history tree, and exposes them
 * to bindings through properties, visibility flags and lazily built commands. Selecting a code
 * looks the object up in lists loaded from ScenariosManager and PreferencesManager, then cascades
 * into the folder, the preference, the tree and the edit flags, raising change notifications for
 * the dependent properties. Save, insert and delete commands write through the managers, reload
 * the lists and reselect the code, which requires the edit flag to be cleared first. The import
 * runs on a worker task, reports progress through a callback, replaces the tree with the returned
 * history and stores the last choices in ApplicationSettings for the next start.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using ConnectImport.Core;
using ConnectImport.Model;
using ConnectImport.Tools;
using ConnectImport.View;
using PreRequis = ConnectImport.View.PreRequis;

namespace ConnectImport.ViewModel
{
    /// <summary>
    /// Classe ViewModel
    /// </summary>
    class ImportViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Currently selected scenario, filled by the ScenarioCode setter; several getters such as
        /// IsScenarioEditable and ScenarioCode_Visibility dereference it, so it relies on the
        /// constructor assigning ScenarioCode first and on the scenario list holding an entry with
        /// an empty code.
        /// </summary>
        public Scenario scenario { get; set; }
        /// <summary>
        /// Currently selected preference whose boolean flags feed the save commands and the import;
        /// set by the PreferenceCode setter, and replaced by the scenario's own embedded preference
        /// when the scenario has no named preference.
        /// </summary>
        public Preference preference { get; set; }
        #region Propriete
        /// <summary>
        /// Accesseur à la propriété ImportFolder
        /// Crée une chaine de caractères correspondant au dossier où se trouve l'ensemble des dossiers
        /// correspondant aux entreprises et contenant les fichiers à importer
        /// </summary>
        /// Contient le dossier où est stockée la liste des fichers à importer
        string importFolder;
        /// <summary>
        /// Accesseur à la propriété Scenarios
        /// Crée un object ListScenarios qui permettra d'afficher la liste des scenarios
        /// </summary>
        /// Contient la sélection des scenarios
        ListScenarios scenarios;
        /// <summary>
        /// Accesseur à la propriété ScenarioCode
        /// Crée une chaine de caractères qui permettra de récupérer le code unique d'un scenario à importer
        /// </summary>
        /// Contient le code d'un scenario
        string scenarioCode;
        /// <summary>
        /// Accesseur à la propriété isScenarioEditable
        /// Crée un booléen pour savoir si un scenario est modifiable
        /// </summary>
        /// Contient une indication sur l'état d'un scenario
        bool isScenarioEditable;
        /// <summary>
        /// Accesseur à la propriété preferences
        /// Crée un object ListPreference qui permettra d'afficher la liste des preferences
        /// </summary>
        /// Contient la liste des preferences
        ListPreferences preferences;
        /// <summary>
        /// Accesseur à la propriété PreferenceCode
        /// Crée une chaine de caractères qui permettra de récupérer le code unique d'une preference
        /// </summary>
        /// Contient le code d'une preference
        string preferenceCode;
        /// <summary>
        /// Accesseur à la propriété isPreferenceEditable
        /// Crée un booléen pour savoir si une preference est modifiable
        /// </summary>
        /// Contient une indication sur l'état d'une preference
        bool isPreferenceEditable;
        /// <summary>
        /// Accesseur à la propriété isPrefereneCheckBoxEditable
        /// Crée un booléen pour savoir si une checkbox est modifiable
        /// </summary>
        /// Contient une indication sur l'état d'une checkbox
        bool isPrefereneCheckBoxEditable;
        /// <summary>
        /// Accesseur à la propriété importTree
        /// Crée un objet représentant l'arborescenec des scenarios par lot
        /// </summary>
        /// Contient l'arborescenec des scenarios par lot 
        GenericTreeViewObject importTree;
        /// <summary>
        /// Un objet de type Credential contenant les informations d'authentification de l'utilisateur
        /// </summary>
        Credential _credential;
        /// <summary>
        /// Accesseur à la propriété UserCredential
        /// Crée une chaine de caractères correspondant à l'utilisateur
        /// </summary>
        /// Contient le nom de l'utilisateur
        public Credential UserCredential
        {
            get { return _credential; }

            set
            {
                // A null credential is ignored, so the previous login stays in place; only User is
                // notified because it is the computed text that depends on this field.
                if (value != null)
                {
                    _credential = value;
                    RaisePropertyChange("User");
                }
            }
        }
        /// <summary>
        /// Accesseur à la propriété User
        /// </summary>
        public string User
        {
            get
            {
                // Three outcomes: no credential gives "Non connecté", an empty login or the
                // literal "___" gives "Superviseur", and any other login is returned as is; for
                // example a login of "___" displays "Superviseur".
                if (_credential != null)
                {
                    if (_credential.Login.Equals("") || _credential.Login.Equals("___"))
                    {
                        return "Superviseur";
                    }
                    return _credential.Login;
                }
                return "Non connecté";
            }
        }
        /// <summary>
        /// Accesseur à la propriété HistoryManager
        /// Crée un object historyManager
        /// </summary>
        /// Contient l'object historyManager
        HistoryManager historyManager;
        System.Windows.Input.ICommand selectFolder_Execute;
        public System.Windows.Input.ICommand SelectFolder_Execute
        {
            // The command is created on first read and cached in its field, so later reads and
            // bindings share one instance; every command in this class follows the same lazy
            // pattern.
            get
            {
                if (selectFolder_Execute == null)
                    return selectFolder_Execute = new RelayCommand<object>(
                    (obj) =>
                    {
                        using (var dlg = new FolderBrowserDialog())
                        {
                            // Starting folder shown in the dialog; the user can still browse
                            // elsewhere, and cancelling leaves ImportFolder unchanged.
                            dlg.SelectedPath = @"C:\workspace\master\pmepaie_work\Utilitaires\ConnectImport\Test\";
                            dlg.ShowNewFolderButton = false;
                            DialogResult res = dlg.ShowDialog();

                            if (res == System.Windows.Forms.DialogResult.OK)
                            {
                                // Assigning through the property rather than the field rebuilds
                                // the import tree and the import button state from the chosen
                                // folder.
                                ImportFolder = dlg.SelectedPath;
                            }
                        }
                    });
                return selectFolder_Execute;
            }
        }
        System.Windows.Input.ICommand refreshFolder_Execute;
        public System.Windows.Input.ICommand RefreshFolder_Execute
        {
            get
            {
                // Reassigning ImportFolder its own value is how the tree is re-read from disk: the
                // setter rebuilds the tree on each assignment, even when the path has not changed.
                if (refreshFolder_Execute == null)
                    return refreshFolder_Execute = new RelayCommand<object>(
                    (obj) =>
                    {
                        // MAJ Tree avec contenu ImportFolder
                        ImportFolder = importFolder;
                    });
                return refreshFolder_Execute;
            }
        }
        public Visibility RefreshFolder_Visibility
        {
            get
            {
                // A blank or whitespace-only folder hides the refresh button; the ImportFolder
                // getter returns "" for an unset folder, so Trim never sees null here.
                if (ImportFolder.Trim().Equals(""))
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }
        public string LoginToolTip
        {
            // If Connect Environment indicate relevant Login account management
            get
            {
                // Outside the online context the tooltip is null, so WPF shows no tooltip at all.
                if (SpcHelper.IsOnline())
                    return "Création du compte de service";
                return null;
            }
        }
        System.Windows.Input.ICommand createFolders_Execute;
        public System.Windows.Input.ICommand CreateFolders_Execute
        {
            get
            {
                // Creates one sub-folder per company of the current tree, named by its
                // DisplayNameSpc, under the import folder, skipping those that already exist, then
                // rebuilds the tree so it reflects the new folders. The cast requires the import
                // tree, not the history tree, to be on screen.
                if (createFolders_Execute == null)
                    return createFolders_Execute = new RelayCommand<object>(
                    (obj) =>
                    {
                        foreach (Company company in ((ImportTreeView)importTree).Children)
                        {
                            if (!Directory.Exists(Path.Combine(importFolder, company.DisplayNameSpc)))
                                Directory.CreateDirectory(Path.Combine(importFolder, company.DisplayNameSpc));
                        }
                        ImportFolder = importFolder;
                    });
                return createFolders_Execute;
            }
        }
        /// <summary>
        /// Accesseur à la propriété ImportFolder_IsEnable
        /// Crée un booléen pour savoir si le bouton serveur est actif
        /// </summary>
        public bool ImportFolder_IsEnable
        {
            get
            {
                // Folder selection follows the scenario edit state: it is enabled whenever
                // IsScenarioEditable is true, that is when the scenario is editable by itself or
                // edit mode has been switched on.
                return IsScenarioEditable;
            }
        }
        /// <summary>
        /// Accesseur à la propriété Preferences
        /// </summary>
        public ListPreferences Preferences
        {
            get
            {
                return preferences;
            }
            set
            {
                // Null is ignored, so the list used by the PreferenceCode lookup is never cleared.
                if (value != null)
                {
                    preferences = value;
                    RaisePropertyChange("Preferences");
                }
            }
        }
        /// <summary>
        /// Accesseur à la propriété Preference_IsEnabled
        /// </summary>
        public bool Preference_IsEnabled
        {
            get
            {
                // False only while a saved preference is in edit mode, which keeps the preference
                // choice fixed until the edit is saved; for example flag true with code "P1" gives
                // false, while flag true with code "" gives true.
                return !(isPrefereneCheckBoxEditable && "" != preferenceCode);
            }
        }
        /// <summary>
        /// Accesseur à la propriété PreferenceCode
        /// </summary>
        public string PreferenceCode
        {
            get
            {
                return preferenceCode;
            }
            set
            {
                if (value != null)
                {
                    // Guard: a new code is accepted only when the current code is empty, or when a
                    // saved code is selected and edit mode is off; while a saved preference is
                    // being edited the assignment is dropped without notice, which is why SavePref
                    // clears the flag before reselecting.
                    if ((!isPrefereneCheckBoxEditable && "" != preferenceCode) || "" == preferenceCode)
                    {
                        preferenceCode = value;
                        // An unknown code falls back to the entry whose code is empty; that entry
                        // must exist, since preference is dereferenced right after the lookup.
                        preference = preferences.FirstOrDefault((x) => x.Code == value);
                        if (preference == null) {
                            preferenceCode = "";
                            preference = preferences.FirstOrDefault((x) => x.Code == "");
                        }
                        PreferenceName = preference.Nom;
                        RaisePropertyChange("PreferenceCode");
                        RaisePropertyChange("preference");
                        RaisePropertyChange("PreferenceCode_Visibility");
                        // Resets the edit flag to the preference's own IsEditable, which also
                        // refreshes the Update, Save and Delete button visibilities through that
                        // setter.
                        IsPreferenceCheckBoxEnable = preference.IsEditable;
                    }
                }
            }
        }
        /// <summary>
        /// Accesseur à la propriété PreferenceName
        /// </summary>
        string preferenceName;
        public string PreferenceName
        {
            get
            {
                return preferenceName;
            }
            set
            {
                // SavePref writes the field directly with the typed name before the save; the
                // reselect that follows overwrites it here with the stored Nom.
                preferenceName = value;
                RaisePropertyChange("PreferenceName");
            }
        }
        /// <summary>
        /// Accesseur à la propriété PreferenceCode_Visibility
        /// </summary>
        public Visibility PreferenceCode_Visibility
        {
            get
            {
                // Hidden for the entry with an empty code; it reads preference, so a preference
                // must already be selected.
                if (preference.Code.Equals(""))
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        ICommand updatePref_Execute;
        public ICommand UpdatePref_Execute
        {
            get
            {
                if (updatePref_Execute == null)
                    return updatePref_Execute = new RelayCommand<object>(
                    (obj) =>
                    {
                        // Turns preference edit mode on; the setter swaps Update and Delete for
                        // Save through the visibility notifications it raises.
                        IsPreferenceCheckBoxEnable = true;
                        RaisePropertyChange("Preference_IsEnabled");
                    });
                return updatePref_Execute;
            }
        }
        public Visibility UpdatePref_Visibility
        {
            get
            {
                // Update and Delete show only outside edit mode and Save only inside it, all keyed
                // on IsPreferenceCheckBoxEnable.
                if (IsPreferenceCheckBoxEnable)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        ICommand savePref_Execute;
        public ICommand SavePref_Execute
        {
            get
            {
                if (savePref_Execute == null)
                    return savePref_Execute = new RelayCommand<object>(
                    (obj) =>
                    {
                        // An empty code means the preference is new: the user names it and
                        // AddPreference returns the new code, which becomes the current one.
                        // Cancelling the name prompt inserts nothing, but the command still leaves
                        // edit mode and reloads below.
                        if (preferenceCode.Equals(""))
                        {
                            InputBox ib = new InputBox("Nom de la préférence", "Creation préférence", "");
                            if (ib.ShowDialog().GetValueOrDefault())
                            {
                                preferenceName = ib.Response;
                                #region Insert into DB
                                preferenceCode = PreferencesManager.AddPreference(preferenceName,
                                                                              preference.UpdateAsBool,
                                                                              preference.UpdateHistoryAsBool,
                                                                              preference.FourDigitYearAsBool,
                                                                              preference.CalcLengthServiceAsBool,
                                                                              preference.AlwaysCreateEventAsBool,
                                                                              preference.CancelAndReplaceAnalyticalBreakdownAsBool,
                                                                              preference.DeleteAfterImportAsBool,
                                                                              preference.UpdateDatesAsBool);
                                #endregion

                            }
                        }
                        else
                        {
                            #region Update BDD
                            // Existing preference: its name and the eight flags are overwritten
                            // under the same code.
                            PreferencesManager.UpdatePreference(preferenceCode,
                                                            preferenceName,
                                                            preference.UpdateAsBool,
                                                            preference.UpdateHistoryAsBool,
                                                            preference.FourDigitYearAsBool,
                                                            preference.CalcLengthServiceAsBool,
                                                            preference.AlwaysCreateEventAsBool,
                                                            preference.CancelAndReplaceAnalyticalBreakdownAsBool,
                                                            preference.DeleteAfterImportAsBool,
                                                            preference.UpdateDatesAsBool);
                            #endregion
                        }
                        // The field is cleared directly before reselecting because the
                        // PreferenceCode guard would otherwise drop the assignment; for example,
                        // editing code "P1" with the flag still true, PreferenceCode = "P1" would
                        // be ignored. The reload then picks up the inserted or renamed entry.
                        isPrefereneCheckBoxEditable = false;
                        Preferences = PreferencesManager.GetAllPreferences();
                        PreferenceCode = preferenceCode;
                    });
                return savePref_Execute;
            }
        }
        public Visibility SavePref_Visibility
        {
            get
            {
                if (IsPreferenceCheckBoxEnable)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        ICommand deletePref_Execute;
        public ICommand DeletePref_Execute
        {
            get
            {
                if (deletePref_Execute == null)
                    return deletePref_Execute = new RelayCommand<object>(
                    (obj) =>
                    {
                        // Only OK deletes; after deleting, the list is reloaded and the empty code
                        // is selected, which resolves to the empty-code entry.
                        if (DialogResult.OK == System.Windows.Forms.MessageBox.Show("Voulez-vous supprimer cette préférence ?", "Suppression préférence", System.Windows.Forms.MessageBoxButtons.OKCancel))
                        {
                            #region Delete in db
                            PreferencesManager.DeletePreference(preferenceCode);
                            #endregion
                            Preferences = PreferencesManager.GetAllPreferences();
                            PreferenceCode = "";
                        }
                    });
                return deletePref_Execute;
            }
        }
        public Visibility DeletePref_Visibility
        {
            get
            {
                if (IsPreferenceCheckBoxEnable)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        /// <summary>
        /// Accesseur à la propriété Preference_IsEnable
        /// Crée un booléen pour savoir si le scenario peut être modifié
        /// </summary>
        public bool Preference_IsEnable
        {
            get
            {
                // Same test as ImportFolder_IsEnable: preferences can be edited only when the
                // scenario itself can be edited.
                return IsScenarioEditable;
            }
        }
        /// <summary>
        /// Accesseur à la propriété IsPreferenceCheckBoxEnable
        /// Crée un booléen pour savoir si la preference peut être modifié
        /// </summary>
        public bool IsPreferenceCheckBoxEnable
        {
            get
            {
                // Checkboxes are editable when the preference is editable by itself or edit mode
                // is on, and only if the scenario is editable too; for example an editable
                // preference under a locked saved scenario gives false.
                return ((preference.IsEditable || isPrefereneCheckBoxEditable) && Preference_IsEnable);
            }
            set
            {
                // Stores the edit flag rather than the computed value and notifies each property
                // derived from it, so the buttons and the preference choice update together.
                isPrefereneCheckBoxEditable = value;
                RaisePropertyChange("IsPreferenceCheckBoxEnable");
                RaisePropertyChange("UpdatePref_Visibility");
                RaisePropertyChange("DeletePref_Visibility");
                RaisePropertyChange("SavePref_Visibility");
                RaisePropertyChange("Preference_IsEnabled");
            }
        }
        /// <summary>
        /// Accesseur à la propriété Scenarios
        /// </summary>
        public ListScenarios Scenarios
        {
            get
            {
                return scenarios;
            }
            set
            {
                // Null is ignored, so the ScenarioCode lookup always has a list to search.
                if (value != null)
                {
                    scenarios = value;
                    RaisePropertyChange("Scenarios");
                }
            }
        }
        /// <summary>
        /// Accesseur à la propriété Scenario_IsEnabled
        /// </summary>
        public bool Scenario_IsEnabled
        {
            get
            {
                // False only while a saved scenario is in edit mode, keeping its selection fixed
                // until it is saved.
                return !(isScenarioEditable && "" != scenarioCode);
            }
        }
        /// <summary>
        /// Accesseur à la propriété ScenarioCode
        /// </summary>
        public string ScenarioCode
        {
            get
            {
                return scenarioCode;
            }
            set
            {
                if (value != null)
                {
                    // Mirrors the PreferenceCode guard: assignments are dropped while a saved
                    // scenario is in edit mode. On the constructor's first call scenarioCode is
                    // still null, and null differs from "", so the first branch lets the value
                    // through.
                    if ((!isScenarioEditable && "" != scenarioCode) || "" == scenarioCode)
                    {
                        scenarioCode = value;
                        // An unknown code falls back to the empty-code entry, which must exist
                        // because scenario is dereferenced immediately after.
                        scenario = scenarios.FirstOrDefault((x) => x.Code == value);
                        if (scenario == null) {
                            scenarioCode = "";
                            scenario = scenarios.FirstOrDefault((x) => x.Code == "");
                        }
                        ScenarioName = scenario.Nom;
                        // Order matters: assigning ImportFolder rebuilds the tree from the
                        // scenario's folder, then PreferenceCode selects its preference through
                        // the preference guard, and only afterwards may the stored tree below
                        // replace the folder tree.
                        ImportFolder = scenario.PathToImport;
                        PreferenceCode = scenario.preference.Code;
                        /// If scenario preferences where not edited, use the local customized preferences
                        if (PreferenceCode.Equals(""))
                            preference = scenario.preference;
                        // When the scenario carries a stored tree it replaces the one just built
                        // from the folder; it is written to the field, so the ImportTree setter
                        // and its IsWrittable update do not run, and its children get this view
                        // model as Parent.
                        if (scenario.Children != null)
                        {
                            importTree = scenario.Children;
                            ((ImportTreeView)importTree).children.Parent = this;
                        }
                        RaisePropertyChange("ScenarioCode");
                        RaisePropertyChange("ImportFolder");
                        RaisePropertyChange("ImportTree");
                        RaisePropertyChange("scenario");
                        RaisePropertyChange("ScenarioCode_Visibility");
                        RaisePropertyChange("preference");
                        // Assigned last so the edit-dependent notifications fire once scenario,
                        // preference and tree are in place; it also resets the edit flag to the
                        // scenario's own IsEditable.
                        IsScenarioEditable = scenario.IsEditable;
                    }
                }
            }
        }

        /// <summary>
        /// Accesseur à la propriété ScenarioName
        /// </summary>
        string scenarioName;
        public string ScenarioName
        {
            get
            {
                return scenarioName;
            }
            set
            {
                scenarioName = value;
                RaisePropertyChange("ScenarioName");
            }
        }
        /// <summary>
        /// Accesseur à la propriété ScenarioCode_Visibility
        /// </summary>
        public Visibility ScenarioCode_Visibility
        {
            get
            {
                // Hidden for the empty-code entry; reads scenario, so a scenario must already be
                // selected.
                if (scenario.Code.Equals(""))
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }

        ICommand updateScenario_Execute;
        /// <summary>
        /// Accesseur à la propriété UpdateScenario_Execute
        /// Permet de rendre modifiable les deux propriétés spéciales (import folder et preference) en cliquant sur le bouton
        /// </summary>
        public ICommand UpdateScenario_Execute
        {
            get
            {
                if (updateScenario_Execute == null)
                    return updateScenario_Execute = new RelayCommand<object>(
                    (obj) =>
                    {
                        // Edit mode on; the notifications raised by the setter re-enable the
                        // folder and preference controls.
                        IsScenarioEditable = true;
                        RaisePropertyChange("Scenario_IsEnabled");
                        // Each company and each of its files is told to re-read IsWrittable so
                        // their controls follow the new edit state.
                        foreach (Company company in ((ImportTreeView)importTree).Children)
                        {
                            company.RaisePropertyChange("IsWrittable");
                            foreach (FileToImport file in company.Children)
                                file.RaisePropertyChange("IsWrittable");
                        }
                    });
                return updateScenario_Execute;
            }
        }
        /// <summary>
        /// Accesseur à la propriété UpdateScenario_Visibility
        /// Crée un page visible et la rend modifiable 
        /// </summary>
        public Visibility UpdateScenario_Visibility
        {
            get
            {
                // Update and Delete show outside edit mode and Save only inside it, all keyed on
                // IsScenarioEditable.
                if (IsScenarioEditable)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        ICommand saveScenario_Execute;
        /// <summary>
        /// Accesseur à la propriété SaveScenario_Execute
        ///  
        /// </summary>
        public ICommand SaveScenario_Execute
        {
            get
            {
                if (saveScenario_Execute == null)
                    return saveScenario_Execute = new RelayCommand<object>(
                    (obj) =>
                    {
                        // New scenario: the user names it; unlike the preference save, cancelling
                        // the prompt returns at once and leaves edit mode on.
                        if (scenarioCode.Equals(""))
                        {
                            InputBox ib = new InputBox("Nom du scénario", "Création scénario", "");
                            if (ib.ShowDialog().GetValueOrDefault())
                            {
                                scenarioName = ib.Response;
                                #region Insert into DB

                                // With no named preference, the eight current flags are stored
                                // with the scenario; otherwise only the preference code is stored.
                                // In both cases the tree's ToString text is passed as its stored
                                // form.
                                if (PreferenceCode.Equals(""))
                                    scenarioCode = ScenariosManager.AddScenario(scenarioName, ImportFolder, importTree.ToString(),
                                                                                 preference.UpdateAsBool,
                                                                                 preference.UpdateHistoryAsBool,
                                                                                 preference.FourDigitYearAsBool,
                                                                                 preference.CalcLengthServiceAsBool,
                                                                                 preference.AlwaysCreateEventAsBool,
                                                                                 preference.CancelAndReplaceAnalyticalBreakdownAsBool,
                                                                                 preference.DeleteAfterImportAsBool,
                                                                                 preference.UpdateDatesAsBool
                                                                                 );
                                else
                                    scenarioCode = ScenariosManager.AddScenario(scenarioName, ImportFolder, PreferenceCode, importTree.ToString());
                                #endregion
                            }
                            else
                                return;
                        }
                        else
                        {
                            #region Update BDD
                            // Same split for an existing scenario, which is overwritten under its
                            // current code.
                            if (PreferenceCode.Equals(""))
                                ScenariosManager.UpdateScenario(scenarioCode, scenarioName, ImportFolder,
                                                                importTree.ToString(),
                                                                preference.UpdateAsBool,
                                                                preference.UpdateHistoryAsBool,
                                                                preference.FourDigitYearAsBool,
                                                                preference.CalcLengthServiceAsBool,
                                                                preference.AlwaysCreateEventAsBool,
                                                                preference.CancelAndReplaceAnalyticalBreakdownAsBool,
                                                                preference.DeleteAfterImportAsBool,
                                                                preference.UpdateDatesAsBool);
                            else
                                ScenariosManager.UpdateScenario(scenarioCode, scenarioName, ImportFolder, PreferenceCode, importTree.ToString());
                            #endregion
                        }
                        // Cleared on the field before reselecting, because the ScenarioCode guard
                        // would drop the assignment while edit mode is on; the reselect then
                        // reloads folder, preference and tree and resets edit mode with its
                        // notifications.
                        isScenarioEditable = false;
                        Scenarios = ScenariosManager.GetAllScenarios();
                        ScenarioCode = scenarioCode;
                    });
                return saveScenario_Execute;
            }
        }
        public Visibility SaveScenario_Visibility
        {
            get
            {
                if (IsScenarioEditable)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        ICommand deleteScenario_Execute;
        public ICommand DeleteScenario_Execute
        {
            get
            {
                if (deleteScenario_Execute == null)
                    return deleteScenario_Execute = new RelayCommand<object>(
                    (obj) =>
                    {
                        // Only OK deletes; afterwards the list is reloaded and the empty code
                        // selects the fallback entry.
                        if (DialogResult.OK == System.Windows.Forms.MessageBox.Show("Voulez-vous supprimer ce scénario ?", "Suppression scénario", System.Windows.Forms.MessageBoxButtons.OKCancel))
                        {
                            #region Delete in db
                            ScenariosManager.DeleteScenario(scenarioCode);
                            #endregion
                            Scenarios = ScenariosManager.GetAllScenarios();
                            ScenarioCode = "";
                        }
                    });
                return deleteScenario_Execute;
            }
        }
        public Visibility DeleteScenario_Visibility
        {
            get
            {
                if (IsScenarioEditable)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        /// <summary>
        /// Accesseur à la propriété IsScenarioEditable
        /// Crée un booléen pour savoir si le scenario peut être modifié
        /// </summary>
        /// <returns>Renvoie un booléen pour savoir si un scenario est modifié, supprimé,ou sauvegardé</returns> 
        public bool IsScenarioEditable
        {
            get
            {
                // True when the scenario is editable by itself or edit mode was switched on; it
                // reads scenario, so a scenario must be selected.
                return (scenario.IsEditable || isScenarioEditable);
            }
            set
            {
                // Stores only the edit flag and notifies each property computed from
                // IsScenarioEditable, including the preference checkbox state that depends on it.
                isScenarioEditable = value;
                RaisePropertyChange("IsScenarioEditable");
                RaisePropertyChange("UpdateScenario_Visibility");
                RaisePropertyChange("DeleteScenario_Visibility");
                RaisePropertyChange("SaveScenario_Visibility");
                RaisePropertyChange("ImportFolder_IsEnable");
                RaisePropertyChange("Preference_IsEnable");
                /// If scenario should be editable, enable preferences to be editable on th fly
                RaisePropertyChange("IsPreferenceCheckBoxEnable");
                RaisePropertyChange("Scenario_IsEnabled");
            }
        }
        /// <summary>
        /// Accesseur à la propriété ImportTree
        /// Crée un object représentant l'arborescenec des scenarios par lot
        ///  
        /// </summary>
        /// <returns>Contient l'arborescenec des scenarios par lot </returns> 
        public GenericTreeViewObject ImportTree
        {
            get
            {
                return importTree;
            }
            set
            {
                importTree = value;
                RaisePropertyChange("ImportTree");

                RaisePropertyChange("SelectAll_Visibility");
                RaisePropertyChange("SelectNone_Visibility");

                // The tree is writable unless its runtime type is exactly Histories; comparing
                // full names means a type derived from Histories counts as writable. The value
                // must not be null, since GetType is called on it.
                IsWrittable = !ImportTree.GetType().FullName.Equals(typeof(Histories).FullName);
            }
        }
        /// <summary>
        /// Accesseur à la propriété IsWrittable
        /// Crée un booléen pour savoir si une entreprise est inscriptible ou non 
        ///  
        /// </summary>
        /// <returns>Permet de savoir si une entreprise est inscriptible ou non</returns> 
        bool isWrittable;
        public bool IsWrittable
        {
            get { return isWrittable; }
            set
            {
                // Set from the ImportTree setter; false while the history tree is shown.
                isWrittable = value;
                RaisePropertyChange("IsWrittable");
            }
        }
        #endregion
        #region Constructeur
        /// <summary>
        /// Constructeur par défaut
        /// Récupère le scenario par défaut et l'affiche
        /// </summary>
        public ImportViewModel()
        {
            // Init scenarios
            scenarios = ScenariosManager.GetAllScenarios();
            // Both lists are loaded before ScenarioCode is assigned, because its setter looks
            // codes up in them and, through the folder and preference, fills scenario, preference
            // and the tree.
            preferences = PreferencesManager.GetAllPreferences();
            // Get previous scenario if exists
            ScenarioCode = ApplicationSettings.GetSetting("ScenarioCode") ?? "";
            // Only without a remembered scenario are the folder and preference restored; a
            // selected scenario brings its own folder and preference.
            if ("" == ScenarioCode)
            {
                //Get previous import folder
                ImportFolder = ApplicationSettings.GetSetting("ImportFolder") ?? "";
                // Get previous preferences if exists
                PreferenceCode = ApplicationSettings.GetSetting("PreferenceCode") ?? "";
                // Without a named preference, the eight flags stored by the last import are
                // reapplied to the preference just selected; a missing setting converts to false.
                if ("" == PreferenceCode)
                {
                    // Init preferences from saved settings
                    preference.UpdateAsBool = Convert.ToBoolean(ApplicationSettings.GetSetting("Update"));
                    preference.UpdateHistoryAsBool = Convert.ToBoolean(ApplicationSettings.GetSetting("UpdateHistory"));
                    preference.FourDigitYearAsBool = Convert.ToBoolean(ApplicationSettings.GetSetting("FourDigitYear"));
                    preference.CalcLengthServiceAsBool = Convert.ToBoolean(ApplicationSettings.GetSetting("CalcLengthService"));
                    preference.AlwaysCreateEventAsBool = Convert.ToBoolean(ApplicationSettings.GetSetting("AlwaysCreateEvent"));
                    preference.CancelAndReplaceAnalyticalBreakdownAsBool = Convert.ToBoolean(ApplicationSettings.GetSetting("CancelAndReplaceAnalyticalBreakdown"));
                    preference.UpdateDatesAsBool = Convert.ToBoolean(ApplicationSettings.GetSetting("UpdateDates"));
                    preference.DeleteAfterImportAsBool = Convert.ToBoolean(ApplicationSettings.GetSetting("DeleteAfterImport"));
                }
            }
            // Created last; only the history commands use it.
            historyManager = new HistoryManager();
        }
        #endregion
       // ******** PropertyChanged
        /// <summary>
        /// Accesseur à la propriété PropertyChanged
        ///  
        /// </summary>
        /// <returns>PropertyChanged</returns> 
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Accesseur à la propriété RaisePropertuChange
        ///  
        /// </summary>
        /// <returns>PropertyChanged</returns> 
        public void RaisePropertyChange([CallerMemberName] string propertyname = null)
        {
            // Raises the event only when a handler is attached; called with no argument, the
            // caller's member name is used.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyname));
        }
        /// <summary>
        /// Accesseur à la propriété ImportFolder
        /// </summary>
        public string ImportFolder
        {
            get
            {
                // Never returns null, so callers can Trim or compare without a check.
                return importFolder ?? "";
            }
            set
            {
                importFolder = value;
                // Each assignment, even of the same path, rebuilds the tree from disk through
                // ConnectImportDll, passing whether the online context is active, and goes through
                // the ImportTree setter so IsWrittable is recomputed.
                ImportTree =  new Model.ImportTreeView(Core.ConnectImportDll.GetImportTree(importFolder, SpcHelper.IsOnline()));
                // The import button shows only when at least one company was found; an empty
                // folder gives zero children and hides it.
                if (((ImportTreeView)importTree).Children.Count > 0)
                    BtnImport_Visibility = Visibility.Visible;
                else
                    BtnImport_Visibility = Visibility.Collapsed;
                RaisePropertyChange("ImportFolder");
                RaisePropertyChange("RefreshFolder_Visibility");
                RaisePropertyChange("GenerateFolder_Visibility");
            }
        }
        /// <summary>
        /// Sélectionne ou désélectionne toutes les entreprises et leurs fichiers à importer
        /// </summary>
        private void SelectUnselectAllCompany(ImportTreeView importTree, bool selectState)
        {
            // Sets the company flag and each file in ListFileToImport to the same state; the
            // calling command refreshes the TreeView afterwards.
            foreach (Company company in importTree.Children)
            {
                company.IsSelected = selectState;
                foreach (FileToImport file in company.ListFileToImport)
                {
                    file.Selected = selectState;
                }
            }
        }
        /// <summary>
        /// Sélectionne ou désélectionne tous les historiques
        /// </summary>
        private void SelectUnselectAllHistory(Histories importTree, bool selectState)
        {
            // Sets IsSelected on each history entry of the tree.
            foreach (History h in importTree.Children)
            {
                h.IsSelected = selectState;
            }
        }
        /// <summary>
        /// Accesseur à la propriété SelectAll_Execute
        /// </summary>
        System.Windows.Input.ICommand selectAll_Execute;
        public System.Windows.Input.ICommand SelectAll_Execute
        {
            get
            {
                if (selectAll_Execute == null)
                    return selectAll_Execute = new RelayCommand<System.Windows.Controls.TreeView>(
                    (System.Windows.Controls.TreeView obj) =>
                    {
                        // A collapsed import tool area means the history tree is shown, so the
                        // cast matches the tree on screen; the TreeView passed as the command
                        // parameter is refreshed afterwards so it redraws the new check states.
                        if (importTool_Visibility == Visibility.Collapsed) {
                            SelectUnselectAllHistory((Histories)ImportTree, true);
                        } else {
                            SelectUnselectAllCompany((ImportTreeView)ImportTree, true);
                        }
                        obj.Items.Refresh();
                    });
                return selectAll_Execute;
            }
        }
        /// <summary>
        /// Accesseur à la propriété SelectNone_Execute
        /// Permet de désélectionner tout les entreprises à importer
        /// </summary>
        System.Windows.Input.ICommand selectNone_Execute;
        public System.Windows.Input.ICommand SelectNone_Execute
        {
            get
            {
                if (selectNone_Execute == null)
                    return selectNone_Execute = new RelayCommand<System.Windows.Controls.TreeView>(
                    (System.Windows.Controls.TreeView obj) =>
                    {
                        // Same as SelectAll_Execute with false, clearing every company, file or
                        // history entry.
                        if (importTool_Visibility == Visibility.Collapsed) {
                            SelectUnselectAllHistory((Histories)ImportTree, false);
                        } else {
                            SelectUnselectAllCompany((ImportTreeView)ImportTree, false);
                        }
                        obj.Items.Refresh();
                    });
                return selectNone_Execute;
            }
        }
        // ****** Histories Filters
        /// <summary>
        /// Accesseur à la propriété StartDate
        /// </summary>
        System.Nullable<DateTime> startDate;
        public System.Nullable<System.DateTime> StartDate
        {
            get
            {
                return startDate;
            }
            set
            {
                // The filter is pushed into the history tree, so this works only while Histories
                // is displayed; raising ImportTree makes bindings re-read the filtered tree.
                startDate = value;
                ((Histories)ImportTree).StartDate = startDate;
                RaisePropertyChange("ImportTree");
            }
        }
        /// <summary>
        /// Accesseur à la propriété EndDate
        /// </summary>
        System.Nullable<DateTime> endDate;
        public System.Nullable<System.DateTime> EndDate
        {
            get
            {
                return endDate;
            }
            set
            {
                // Same as StartDate for the end of the date range.
                endDate = value;
                ((Histories)ImportTree).EndDate = endDate;
                RaisePropertyChange("ImportTree");
            }
        }
        ICommand deleteHistory_Execute;
        public ICommand DeleteHistory_Execute
        {
            get
            {
                // Deletes each selected history by code, then reloads: GetAllHistory must run
                // before ImportHistories is read, and assigning through ImportTree keeps
                // IsWrittable false.
                if (deleteHistory_Execute == null) {
                    return deleteHistory_Execute = new RelayCommand<System.Windows.Controls.TreeView>((obj) => {
                        // Delete selected history code in BDD
                        foreach (History h in ((Histories)importTree).Children) {
                            if (h.IsSelected)
                                historyManager.DeleteHistory(h.Code);
                        }
                        // Refresh Tree view from BDD
                        historyManager.GetAllHistory();
                        ImportTree = historyManager.ImportHistories;
                    });
                }
                return deleteHistory_Execute;
            }
        }

        /// <summary>
        /// Current and maximum values for the company and file progress bars, written by
        /// ShowProgress from the import worker.
        /// </summary>
        int progressCompany;
        int progressFile;
        int progressMaxCompany;
        int progressMaxFile;

        public int ProgressCompany
        {
            get { return progressCompany; }
            set
            {
                progressCompany = value;
                RaisePropertyChange("ProgressCompany");
            }
        }
        public int ProgressFile
        {
            get { return progressFile; }
            set
            {
                progressFile = value;
                RaisePropertyChange("ProgressFile");
            }
        }
        public int ProgressMaxCompany
        {
            get { return progressMaxCompany; }
            set
            {
                progressMaxCompany = value;
                RaisePropertyChange("ProgressMaxCompany");
            }
        }

        public int ProgressMaxFile
        {
            get { return progressMaxFile; }
            set
            {
                progressMaxFile = value;
                RaisePropertyChange("ProgressMaxFile");
            }
        }
        /// <summary>
        /// Starts Hidden, which in WPF keeps the layout space while invisible; it is shown only
        /// while an import runs.
        /// </summary>
        Visibility progresVisibility = Visibility.Hidden;
        public Visibility Progress_Visibility
        {
            get { return progresVisibility; }
            set { progresVisibility = value;
                RaisePropertyChange("Progress_Visibility");
            }
        }
        public void ShowProgress(int IntiProgress, int itemCompany, int itemFile)
        {
            // Zero starts a phase: the maxima are set and the counters reset; any other value
            // reports positions. -1 for the company leaves the company bar untouched. Example:
            // ShowProgress(0, 3, 10) sets 3 companies and 10 files from zero, then ShowProgress(1,
            // -1, 4) moves only the file bar to 4.
            if (IntiProgress == 0)
            {
                if (-1 != itemCompany)
                {
                    ProgressMaxCompany = itemCompany;
                    ProgressCompany = 0;
                }
                ProgressFile = 0;
                ProgressMaxFile = itemFile;
            }
            else
            {
                if (-1 != itemCompany)
                {
                    ProgressCompany = itemCompany;
                }
                ProgressFile = itemFile;
            }
        }
        /// <summary>
        /// Starts true; ImportTreeView clears it for the length of an import and sets it back
        /// afterwards.
        /// </summary>
        bool windowChange_Enabled = true;
        public bool WindowChange_Enabled
        {
            get { return windowChange_Enabled; }
            set {
                windowChange_Enabled = value;
                RaisePropertyChange("WindowChange_Enabled");
            }
        }
        Visibility importTool_Visibility;
        /// <summary>
        /// Accesseur à la propriété ImportTool_Visibility
        /// Récupère l'epsace réservé aux paramètres d'import visible ou non
        /// </summary>
        public Visibility ImportTool_Visibility
        {
            get { return importTool_Visibility; }
            set
            {
                // Also notifies HistoryTool_Visibility and BtnImport_Visibility because both are
                // computed from this value.
                importTool_Visibility = value;
                RaisePropertyChange("ImportTool_Visibility");
                RaisePropertyChange("HistoryTool_Visibility");
                RaisePropertyChange("BtnImport_Visibility");
            }
        }
        /// <summary>
        /// Accesseur à la propriété HistoryTool_Visibility
        /// Récupère l'epsace réservé aux paramètres d'histors visible ou non
        /// </summary>
        public Visibility HistoryTool_Visibility
        {
            get
            {
                // Exact inverse of the import tool area, so one of the two tool areas is visible
                // at a time.
                if (ImportTool_Visibility == Visibility.Collapsed)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        Visibility btnImport_Visibility = Visibility.Collapsed;
        /// <summary>
        /// Accesseur à la propriété BtnImport_Visibility
        /// Récupère le bouton d'import visible ou non visible
        /// </summary>
        public Visibility BtnImport_Visibility
        {
            get
            {
                // In history mode the button stays hidden whatever was stored; the stored value is
                // returned only in import mode.
                if (ImportTool_Visibility == Visibility.Collapsed)
                    return Visibility.Collapsed;
                else
                    return btnImport_Visibility;
            }
            set
            {
                btnImport_Visibility = value;
                RaisePropertyChange("BtnImport_Visibility");
            }
        }

        Visibility visibleIfSPC;
        /// <summary>
        /// Accesseur à la propriété VisibleIfSPC
        /// Récupère les éléments visibles uniquement des le contexte SPC actif
        /// </summary>
        public Visibility VisibleIfSPC
        {
            get
            {
                // Computed from the online state on each read, ignoring the stored field; the
                // setter only changes what is stored and notifies.
                if (SpcHelper.IsOnline())
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            set
            {
                visibleIfSPC = value;
                RaisePropertyChange("VisibleIfSPC");
            }
        }

        Visibility generateFolder_Visibility;
        /// <summary>
        /// Accesseur à la propriété GenerateFolder_Visibility
        /// Récupère un bouton visible uniquement si le contexte et le fichier sont actifs
        /// </summary>
        public Visibility GenerateFolder_Visibility
        {
            get
            {
                // Shown only online and with a non-blank folder; the ImportFolder setter refreshes
                // it by raising its name.
                if (SpcHelper.IsOnline() && !ImportFolder.Trim().Equals(""))
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
            set
            {
                visibleIfSPC = value;
                RaisePropertyChange("GenerateFolder_Visibility");
            }
        }

        Visibility collapsedIfSPC = Visibility.Collapsed;
        /// <summary>
        /// Accesseur à la propriété CollapsedIfSPC
        /// </summary>
        public Visibility CollapsedIfSPC
        {
            get
            {
                // Inverse of VisibleIfSPC, computed from the online state on each read in the same
                // way.
                if (SpcHelper.IsOnline())
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
            set
            {
                collapsedIfSPC = value;
                RaisePropertyChange("CollapsedIfSPC");
            }
        }

        /// <summary>
        /// Méthode de l'import
        /// </summary>
        ICommand import_Execute;
        /// <summary>
        /// Runs on the worker task started by Import_Execute: blocks view switching, shows
        /// progress, runs the import with the current tree, scenario code, credential, preference
        /// and progress callback, then restores both and returns the result text used as history.
        /// The cast requires the import tree to be displayed.
        /// </summary>
        string ImportTreeView()
        {
            this.WindowChange_Enabled = false;
            this.Progress_Visibility = Visibility.Visible;
            string result = new Import()
            {
                ImportTreeView = (ImportTreeView)this.importTree,
                ScenarioCode = this.scenarioCode,
                UserCredential = UserCredential,
                ImportPreference = preference,
                ShowProgress = showProgress
            }.Run();
            Progress_Visibility = Visibility.Hidden;
            WindowChange_Enabled = true;

            return result;

        }
        /// <summary>
        /// Callback handed to Import; Import_Execute assigns it before the worker starts so
        /// ImportTreeView picks it up.
        /// </summary>
        Core.ProcDefShowProgress showProgress;
        public ICommand Import_Execute
        {
            get
            {
                if (import_Execute == null)
                    return import_Execute = new RelayCommand<object>(
                    async (obj) =>
                    {
                        // Builds the callback, then awaits the worker so the window stays
                        // responsive; the code after the await continues with the returned history
                        // text.
                        showProgress = new ProcDefShowProgress(ShowProgress);
                        string histo = await Task<string>.Run(() => ImportTreeView());

                        // Show history
                        ImportTree = new ImportTreeView(histo);
                        // The tree is replaced by one built from the returned history text, and
                        // the import button is hidden.
                        BtnImport_Visibility = Visibility.Collapsed;

                        // Save last scenario
                        ApplicationSettings.SetSetting("ScenarioCode", scenarioCode);
                        // Save last import folder
                        if ("" == scenarioCode) {
                            // The scenario code is always stored; the folder and preference code
                            // are stored only without a scenario, matching what the constructor
                            // restores.
                            ApplicationSettings.SetSetting("ImportFolder", ImportFolder);
                            // Save last preferences
                            ApplicationSettings.SetSetting("PreferenceCode", PreferenceCode);
                            // With no named preference the eight flags are stored; otherwise they
                            // are deleted, so a later start does not reapply old values.
                            if ("" == PreferenceCode)
                            {
                                // Save current customized preferences
                                ApplicationSettings.SetSetting("Update", preference.UpdateAsBool);
                                ApplicationSettings.SetSetting("UpdateHistory", preference.UpdateHistoryAsBool);
                                ApplicationSettings.SetSetting("FourDigitYear", preference.FourDigitYearAsBool);
                                ApplicationSettings.SetSetting("CalcLengthService", preference.CalcLengthServiceAsBool);
                                ApplicationSettings.SetSetting("AlwaysCreateEvent", preference.AlwaysCreateEventAsBool);
                                ApplicationSettings.SetSetting("CancelAndReplaceAnalyticalBreakdown", preference.CancelAndReplaceAnalyticalBreakdownAsBool);
                                ApplicationSettings.SetSetting("UpdateDates", preference.UpdateDatesAsBool);
                                ApplicationSettings.SetSetting("DeleteAfterImport", preference.DeleteAfterImportAsBool);
                            }
                            else
                            {
                                // Delete current customized preferences
                                ApplicationSettings.DeleteSetting("Update");
                                ApplicationSettings.DeleteSetting("UpdateHistory");
                                ApplicationSettings.DeleteSetting("FourDigitYear");
                                ApplicationSettings.DeleteSetting("CalcLengthService");
                                ApplicationSettings.DeleteSetting("AlwaysCreateEvent");
                                ApplicationSettings.DeleteSetting("CancelAndReplaceAnalyticalBreakdown");
                                ApplicationSettings.DeleteSetting("UpdateDates");
                                ApplicationSettings.DeleteSetting("DeleteAfterImport");
                            }
                        }
                    });
                return import_Execute;
            }
        }
        /// <summary>
        /// Accesseur à la propriété Close_Execute
        /// </summary>
        ICommand close_Execute;
        public ICommand Close_Execute
        {
            get
            {
                // Calls ToString on the import tree and discards the returned text; the cast
                // requires the import tree, not the history tree, to be displayed.
                if (close_Execute == null)
                    return close_Execute = new RelayCommand<object>(
                    (obj) =>
                    {
                        /// Save generated history
                        ((ImportTreeView)importTree).ToString();
                    });
                return close_Execute;
            }
        }
        /// <summary>
        /// Accesseur à la propriété ToolBar_Import_Execute
        /// </summary>
        ICommand toolBar_Import_Execute;
        public ICommand ToolBar_Import_Execute
        {
            get
            {
                if (toolBar_Import_Execute == null)
                    return toolBar_Import_Execute = new RelayCommand<object>(
                    async (obj) =>
                    {
                        // Switching back to import mode rebuilds the tree the history view
                        // replaced: reselecting the scenario, through the ScenarioCode guard,
                        // reloads its folder, preference and stored tree, otherwise the folder is
                        // re-read from disk.
                        ImportTool_Visibility = Visibility.Visible;
                        if (!scenarioCode.Equals(""))
                            ScenarioCode = scenarioCode;
                        else 
                            ImportFolder = importFolder;
                    });
                return toolBar_Import_Execute;
            }
        }
        /// <summary>
        /// Accesseur à la propriété ToolBar_Histories_Execute
        /// </summary>
        ICommand toolBar_Histories_Execute;
        public ICommand ToolBar_Histories_Execute
        {
            get
            {
                if (toolBar_Histories_Execute == null)
                    return toolBar_Histories_Execute = new RelayCommand<object>(
                    (obj) =>
                    {
                        // Ignored while a saved scenario is in edit mode, so unsaved edits keep
                        // the import tree on screen; a new scenario with an empty code can always
                        // switch.
                        if (!isScenarioEditable || scenarioCode.Equals("")) { 
                            // Retreive histories
                            historyManager.GetAllHistory();
                            // Collapsing the import area after loading shows the history tools and
                            // hides the import button through the notifications that setter
                            // raises.
                            ImportTree = historyManager.ImportHistories;
                            ImportTool_Visibility = Visibility.Collapsed;
                        }
                    });
                return toolBar_Histories_Execute;
            }
        }
        /// <summary>
        /// Accesseur à la propriété ToolBar_Login_Execute
        /// </summary>
        ICommand toolBar_Login_Execute;
        public ICommand ToolBar_Login_Execute
        {
            get
            {
                if (toolBar_Login_Execute == null)
                    return toolBar_Login_Execute = new RelayCommand<object>(
                    (obj) =>
                    {
                        // Offline, a login dialog replaces the credential when confirmed; online,
                        // a service account is created or updated using the PTools_Path setting
                        // and the returned token is shown in an input box so the user can copy it.
                        if (!SpcHelper.IsOnline())
                        {
                            // Show Login User Management popup window
                            LoginView lui = new LoginView();
                            if (lui.ShowDialog().GetValueOrDefault())
                            {
                                // Set current credential
                                UserCredential = lui.Cred;
                            }
                        }
                        else
                        {
                            string token = ConnectImport.Core.ConnectImportDll.CreateUpdateAccountServices(ApplicationSettings.GetSetting("PTools_Path"));
                            InputBox ib = new InputBox("Veuillez conserver ce token", "Compte de service", token);
                            ib.ShowDialog();
                        }

                    });
                return toolBar_Login_Execute;
            }
        }
        /// <summary>
        /// Accesseur à la propriété toolBar_Help_Execute
        /// </summary>
        ICommand toolBar_Help_Execute;
        public ICommand ToolBar_Help_Execute
        {
            get
            {
                if (toolBar_Help_Execute == null)
                    return toolBar_Help_Execute = new RelayCommand<object>(
                    (obj) =>
                    {
                        // Online opens the embedded browser without blocking the window; offline
                        // shows the prerequisites window modally.
                        if (SpcHelper.IsOnline())
                        {
                            EmbededBrowser eb = new EmbededBrowser();
                            eb.Show();
                        }
                        else
                        {
                            PreRequis pr = new PreRequis();
                            pr.ShowDialog();
                        }
                    });
                return toolBar_Help_Execute;
            }
        }
    }
}
