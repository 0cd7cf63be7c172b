/*
 * Starts the application in one of two modes, chosen by whether any command-line arguments exist.
 * With arguments, it configures an Import, runs it without a window and then shuts down. Without
 * arguments, it shows the import window and takes credentials from SpcHelper or from a login
 * dialog, then may show the prerequisites dialog.
 */
using ConnectImport.Core;
using ConnectImport.Model;
using ConnectImport.Tools;
using ConnectImport.View;
using System;
using System.Windows;
using PreRequis = ConnectImport.View.PreRequis;

namespace ConnectImport
  {
    /// <summary>
    /// Classe principale
    /// </summary>
    public class Launcher
    {
        /// <summary>
        /// Looks up the value that follows a flag, ignoring case. The loop never breaks, so the
        /// last occurrence wins, a flag in last position is ignored and a missing flag yields "".
        /// Example: {"-S","A","-s","B"} with "-s" returns "B".
        /// </summary>
        private static string GetArgsValue(string[] args, string arg)
        {
            string value = "";
            for(int i = 0; i < args.Length; i++)
            {
                if(args[i].ToLower().Equals(arg.ToLower()) && i + 1 < args.Length)
                {
                    value = args[i + 1];
                }
            }
            return value;
        }
        /// <summary>
        /// Point d'entrée de l'application
        /// </summary>
        public static void Start(StartupEventArgs args)
        { 
            if (args.Args.Length != 0)
            {
                Import import = new Import();
                import.GenerationLog = true;
                // A scenario code takes precedence, so -d and -p are read only when -s is absent
                // or empty.
                string scenarioCode = GetArgsValue(args.Args, "-s");
                if(scenarioCode.Equals(""))
                {
                    import.Directory = GetArgsValue(args.Args, "-d");
                    import.PreferenceCode = GetArgsValue(args.Args, "-p");
                }
                else
                {
                    import.ScenarioCode = scenarioCode;
                }

                import.Token = GetArgsValue(args.Args, "-t");
                import.ShowProgress = null;
                import.Run();
                // Ends the application once the run returns, since this mode opens no window.
                Application.Current.Shutdown();
            }
            else
            {
                ImportWindow importWindow = new ImportWindow();
                importWindow.Show(); 
                if (SpcHelper.IsOnline())
                { 
                    importWindow.Cred = new Model.Credential() { Login = SpcHelper.GetUserName(), Password = SpcHelper.GetUserPassword() };
                }
                else
                {
                    // Shown modally over the import window that is already open; if it is
                    // cancelled, no credential is assigned.
                    LoginView login = new LoginView();
                    var result = login.ShowDialog();
                    if (result == true)
                    {
                        importWindow.Cred = login.Cred;
                    }
                }

                // The prerequisites dialog appears only when offline and while HidePreRequis is
                // not true.
                if (!SpcHelper.IsOnline() && !Convert.ToBoolean(ApplicationSettings.GetSetting("HidePreRequis")))
                {
                    PreRequis preReq = new PreRequis();
                    preReq.ShowDialog();
                }
            } 
        }
    }

    /// <summary>
    /// Logique d'interaction pour App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Launcher.Start(e);
        }
    }
}
