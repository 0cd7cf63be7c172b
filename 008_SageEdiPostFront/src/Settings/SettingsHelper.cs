namespace Sage.EdiPostFront.Settings
{
    using Newtonsoft.Json;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// The settings file is read from the directory of the host process executable, not the working
    /// directory, and is reloaded whenever it changes.
    /// </summary>
    public static class SettingsHelper
    {
        #region Fields

        static readonly string CallingAppPath;
        static readonly DirectoryInfo CallingAppDirInfo;
        #endregion //Fields

        #region Extra / Custom Setting
        const string ExtraSettingsFileName = "EdiPostFront.ExtraSettings.json";
        static readonly FileSystemWatcher ExtraSettingsFileWatcher;
        public static ExtraSettings ExtraSettings { get; private set; }
        #endregion //Extra / Custom Setting

        static SettingsHelper()
        {
            // In the static constructor, so the path is fixed once per process.
            CallingAppPath = AppDomain.CurrentDomain.BaseDirectory;
            CallingAppDirInfo = new DirectoryInfo(CallingAppPath);

            /*File Watcher for the extra setting json file*/
            ExtraSettingsFileWatcher = new FileSystemWatcher()
            {
                Path = CallingAppDirInfo.FullName,
                Filter = ExtraSettingsFileName,
                NotifyFilter = NotifyFilters.FileName
                                    | NotifyFilters.DirectoryName
                                    | NotifyFilters.Size
                                    | NotifyFilters.LastWrite
                                    | NotifyFilters.CreationTime,
                EnableRaisingEvents = true
            };
            ExtraSettingsFileWatcher.Changed += OnChanged;
            ExtraSettingsFileWatcher.Created += OnCreated;
            ExtraSettingsFileWatcher.Deleted += OnDeleted;
            ExtraSettingsFileWatcher.Renamed += OnRenamed;
            // Initial load after the watcher is wired, so an edit made while the constructor runs
            // still triggers a reload.
            LoadExtraSettings();
        }

        /// <summary>
        /// Only genuine content changes trigger a reload here; create, delete and rename have their
        /// own handlers.
        /// </summary>
        static void OnChanged(object sender, FileSystemEventArgs e)
        {
            if (e.ChangeType != WatcherChangeTypes.Changed)
            {
                return;
            }
            LoadExtraSettings();
        }
        static void OnCreated(object sender, FileSystemEventArgs e)
        {
            LoadExtraSettings();
        }
        static void OnDeleted(object sender, FileSystemEventArgs e)
        {
            LoadExtraSettings();
        }
        static void OnRenamed(object sender, RenamedEventArgs e)
        {
            LoadExtraSettings();
        }

        public static FileInfo ExtraSettingsFileInfo()
        {
            return CallingAppDirInfo.GetFiles(ExtraSettingsFileName).FirstOrDefault();
        }

        public static bool HasExtraSetting()
        {
            return ExtraSettingsFileInfo() != null;
        }

        /// <summary>
        /// Sets ExtraSettings once the file is read, so a deleted file clears the settings and readers
        /// never see null during a reload. A file that cannot be read keeps the settings read last.
        /// </summary>
        static void LoadExtraSettings()
        {
            ExtraSettings extraSettings = null;
            var fileInfo = ExtraSettingsFileInfo();
            if (fileInfo != null)
            {
                // Reading a file while its writer still has it open can throw, since a single save
                // can raise several Changed events; the save that completes it raises one more.
                try
                {
                    using (var fileReader = File.OpenText(fileInfo.FullName))
                    {
                        extraSettings = JsonConvert.DeserializeObject<ExtraSettings>(fileReader.ReadToEnd());
                    }
                }
                catch (Exception)
                {
                    return;
                }
            }
            ExtraSettings = extraSettings;
        }
    }
}
