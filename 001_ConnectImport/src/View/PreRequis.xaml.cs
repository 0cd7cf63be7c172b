/*
 * Prerequisites notice whose checkbox mirrors the HidePreRequis setting. The button writes the
 * checkbox state back, and Launcher reads that setting to decide whether to skip this window.
 */
using ConnectImport.Model;
using ConnectImport.Tools;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace ConnectImport.View
{
    /// <summary>
    /// Logique d'interaction pour PreRequis.xaml
    /// </summary>
    public partial class PreRequis : Window
    {
        public PreRequis()
        {
            InitializeComponent();

            NePlusAfficher.IsChecked = Convert.ToBoolean(ApplicationSettings.GetSetting("HidePreRequis"));
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The setting is saved only here, so closing the window another way keeps the previous
            // value.
            ApplicationSettings.SetSetting("HidePreRequis", Convert.ToString(NePlusAfficher.IsChecked));
            Close();
        }
    }
}
