/*
 * Edits the application configuration in a tabbed WPF window. On load it registers its native
 * window handle with Setup.Instance, takes the shared ConfigOption from Setup.Instance.Config, and
 * fills the basic, generative, keyboard and word-manager controls through the KeyboardExtension
 * helpers. The Save button saves only the tab currently shown: the matching Save method copies
 * that tab's controls into the same configOption, stamps Updated and writes the whole object with
 * ConfigOption.Write. Browse buttons only fill text boxes, so a chosen path is kept only after
 * Save on its tab.
 */
using Lipika.NET48.Keyboard.GUI;
using ZaldaRo.Word.Config;
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using Diagnostic = XZen.Core.Diagnostic;
using System.Windows.Forms;
using System.Collections.Generic;
using KeyboardExtension = Lipika.NET48.Keyboard.GUI.ConfigurationExtension;
namespace ZaldaRo.Lipika.GUI
{
    public partial class ConfigWindow : Window
    {
        /// <summary>
        /// Shared by every Load and Save method. It is null until Window_Loaded assigns it, so each
        /// Save method creates a new ConfigOption when it is still null.
        /// </summary>
        ConfigOption configOption;
        public ConfigWindow()
        {
            InitializeComponent();

        }

        private void LoadBasic()
        {
            cmbLipikaLocation.Items.Clear();
            // Both location combos list the LocationType names as strings. The stored backend is
            // selected only if the value read back equals one of those names.
            foreach (string name in Enum.GetNames(typeof(LocationType)))
                cmbLipikaLocation.Items.Add(name);
            cmbLipikaLocation.SelectedValue = KeyboardExtension.GetLipikaBackend(configOption);
            cmbWordLocation.Items.Clear();
            foreach (string name in Enum.GetNames(typeof(LocationType)))
                cmbWordLocation.Items.Add(name);
            cmbWordLocation.SelectedValue = KeyboardExtension.GetWordBackend(configOption);
            txtFileName.Text = configOption.FileName;
            txtPythonDLL.Text = KeyboardExtension.GetPythonHome(configOption);

            txtServiceUrlRoot.Text = KeyboardExtension.GetZaldaRoServiceUrl(configOption);
            // The client id and secret are read through the MaskedProperty getters, and SaveBasic
            // writes them back through the matching setters.
            txtUserName.Text = KeyboardExtension.MaskedProperty_GetClientId(configOption);
            txtPassword.Password = KeyboardExtension.MaskedProperty_GetClientSecret(configOption);

        }
        private void LoadKeyboard()
        {
            txtLogFilePath.Text = KeyboardExtension.Keyboard_GetLogPath(configOption);
            // Index 0 holds the toggle key code and indexes 1 and 2 hold the modifier and Alt
            // flags. Each is unboxed by a cast, so a value of another type throws, and
            // Window_Loaded catches that.
            object[] fValues = KeyboardExtension.Keyboard_GetToggleKeyArray(configOption);
            cmbKey.Items.Clear();

            Array values = Enum.GetValues(typeof(System.Windows.Forms.Keys));
            // F6 is the fallback selection if no listed key matches the stored code.
            string key = Keys.F6.ToString();
            foreach (Keys k in values)
            {
                string sKey = k.ToString();
                // Only Keys names beginning with "F" are offered. The name whose numeric value
                // equals the stored code becomes the selection; for example, a stored 117 selects
                // "F6".
                if (sKey.StartsWith("F"))
                {
                    if ((int)k == (int)fValues[0])
                    {
                        key = k.ToString();
                        cmbKey.Items.Add(k.ToString());
                    }
                    else
                    {
                        cmbKey.Items.Add(k.ToString());
                    }
                }
            }
            cmbKey.SelectedValue = key;
            chkModifier.IsChecked = (bool)fValues[1];
            chkAlt.IsChecked = (bool)fValues[2];

        }
        private void LoadGenerative()
        {
            cmbWordManagerProvider.SelectedItem = KeyboardExtension.Generative_GetWordProvider(configOption);
            cmbTextGenerator.SelectedItem = KeyboardExtension.Generative_GetTextGenerator(configOption);
            sliderTotalWordToDisplayCount.Value = KeyboardExtension.Generative_GetTotalWordsCount(configOption);
            sliderKeyPress.Value = KeyboardExtension.Generative_GetKeyPressWaitMilli(configOption);
            sliderNextWordsCount.Value = KeyboardExtension.Generative_GetNextWordCount(configOption);
            // Fallbacks apply when the stored setting selected nothing: "IWordManager" and
            // "Ollama" for the providers, 20 for the words to display, and 10 each for key-press
            // wait and next-word count when a slider reads zero or less.
            if ((cmbWordManagerProvider.SelectedValue == null || string.IsNullOrEmpty(cmbWordManagerProvider.SelectedValue.ToString())))
                cmbWordManagerProvider.SelectedValue = "IWordManager";
            if ((cmbTextGenerator.SelectedValue == null || string.IsNullOrEmpty(cmbTextGenerator.SelectedValue.ToString())))
                cmbTextGenerator.SelectedValue = "Ollama";
            if (sliderTotalWordToDisplayCount.Value <= 0)
                sliderTotalWordToDisplayCount.Value = 20;
            if (sliderKeyPress.Value <= 0)
                sliderKeyPress.Value = 10;
            if (sliderNextWordsCount.Value <= 0)
                sliderNextWordsCount.Value = 10;
        }

        private void LoadWordManager()
        {
            txtLocation.Text = KeyboardExtension.WordManager_GetCorpusLocation(configOption);
            txtWorkspace.Text = KeyboardExtension.WordManager_GetWorkspace(configOption);
        }
        
        /// <summary>
        /// One label shows all feedback, so each message replaces the one before. For example,
        /// after a basic save the text "Basic saved." replaces "Basic configuration written.".
        /// </summary>
        private void ShowStatus(string message)
        {
            lblStatus.Text = message;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

            // The selected tab's content is read as a StackPanel, and its Name decides which
            // single Save method runs. Changes on other tabs are not written by this click.
            StackPanel panel = tabMain.SelectedContent as StackPanel;
            if (panel.Name == "pnlBasic")
            {
                if (SaveBasic())
                    ShowStatus("Basic saved.");

                // After the basic branch, configOption is reloaded through Setup.Instance.StartUp
                // whether or not SaveBasic succeeded, so later saves work on the reloaded object.
                configOption = Setup.Instance.StartUp(string.Empty);
            }
            else if (panel.Name == "pnlKeyboard")
            {
                if (SaveKeyboard())
                    ShowStatus("Keyboard saved.");
            }
            else if (panel.Name == "pnlGenerative")
            {
                if (SaveGenerative())
                    ShowStatus("Generative saved.");
            }
            else if (panel.Name == "pnlWordManager")
            {
                if (SaveWordManager())
                    ShowStatus("WordManager saved.");
            }
            else
                ShowStatus("No action defined.");
        }

        /// <summary>
        /// Returns true after the write, or false after showing and logging any exception. Then
        /// btnSave_Click skips its own success message.
        /// </summary>
        private bool SaveBasic()
        {
            try
            {
                if (configOption == null)
                    configOption = new ConfigOption();

                configOption.FileName = txtFileName.Text;
                KeyboardExtension.SetPythonHome(configOption, txtPythonDLL.Text);
                // Every Save method stamps Updated with local time just before writing.
                configOption.Updated = DateTime.Now;

                KeyboardExtension.SetZaldaRoServiceUrl(configOption, txtServiceUrlRoot.Text);
                KeyboardExtension.SetLipikaBackend(configOption, cmbLipikaLocation.Text);
                KeyboardExtension.SetWordBackend(configOption, cmbWordLocation.Text);
                KeyboardExtension.MaskedProperty_SetClientId(configOption, txtUserName.Text);
                KeyboardExtension.MaskedProperty_SetClientSecret(configOption, txtPassword.Password);

                // The whole configOption is written, including values set earlier in this session
                // by other tabs.
                ConfigOption.Write(configOption);
                ShowStatus("Basic configuration written.");
                return true;
            }
            catch (Exception ex)
            {
                ShowStatus("Error in writing basic config : " + ex.Message);
                Diagnostic.Console.WriteError(ex, true);
                return false;
            }

        }
        private bool SaveWordManager()
        {
            try
            {
                if (configOption == null)
                    configOption = new ConfigOption();
                // Both paths are taken as typed; btnLocation_Click only fills txtLocation.
                KeyboardExtension.WordManager_SetCorpusLocation(configOption, txtLocation.Text);
                KeyboardExtension.WordManager_SetWorkspace(configOption, txtWorkspace.Text);
                configOption.Updated = DateTime.Now;

                ConfigOption.Write(configOption);
                ShowStatus("Basic configuration written.");
                return true;
            }
            catch (Exception ex)
            {
                ShowStatus("Error in writing basic config : " + ex.Message);
                Diagnostic.Console.WriteError(ex, true);
                return false;
            }

        }
        private bool SaveKeyboard()
        {
            try
            {
                if (configOption == null)
                    configOption = new ConfigOption();

                // Enum.Parse turns the combo text back into a key code, so "F6" gives 117. Empty
                // or unknown text throws, and the method then returns false without writing.
                System.Windows.Forms.Keys selectedKey = (Keys)Enum.Parse(typeof(System.Windows.Forms.Keys), cmbKey.Text);
                int toggleKey = (int)selectedKey;
                // A null check box state counts as false.
                KeyboardExtension.Keyboard_SetToggleKey(configOption, toggleKey, chkModifier.IsChecked.GetValueOrDefault(), chkAlt.IsChecked.GetValueOrDefault());
                KeyboardExtension.WordManager_SetWorkspace(configOption, txtWorkspace.Text);

                // The keyboard save also writes the log folder chosen with
                // btnLogFilePathBrowse_Click.
                KeyboardExtension.Keyboard_SetLogPath(configOption, txtLogFilePath.Text);
                configOption.Updated = DateTime.Now;

                ConfigOption.Write(configOption);
                ShowStatus("Keyboard configuration written.");
                return true;
            }
            catch (Exception ex)
            {
                ShowStatus("Error in writing Keyboard config : " + ex.Message);
                Diagnostic.Console.WriteError(ex, true);
                return false;
            }

        }
        private bool SaveGenerative()
        {
            try
            {
                if (configOption == null)
                    configOption = new ConfigOption();


                KeyboardExtension.Generative_SetTextGenerator(configOption, cmbTextGenerator.Text);
                KeyboardExtension.Generative_SetWordProvider(configOption, cmbWordManagerProvider.Text);
                // Slider values are doubles, and the int cast drops the fraction, so 12.7 is
                // stored as 12.
                KeyboardExtension.Generative_SetNextWordCount(configOption, (int)sliderNextWordsCount.Value);
                KeyboardExtension.Generative_SetPressWaitMilli(configOption, (int)sliderKeyPress.Value);
                KeyboardExtension.Generative_SetTotalWordsCount(configOption, (int)sliderTotalWordToDisplayCount.Value);

                configOption.Updated = DateTime.Now;

                ConfigOption.Write(configOption);
                ShowStatus("Generative configuration written.");
                return true;
            }
            catch (Exception ex)
            {
                ShowStatus("Error in writing Generative config : " + ex.Message);
                Diagnostic.Console.WriteError(ex, true);
                return false;
            }

        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A false DialogResult reports cancel to a caller that opened the window with
                // ShowDialog. Any exception from these steps is only logged.
                this.DialogResult = false;
                this.Hide();
            }
            catch (Exception ex)
            {
                Diagnostic.Console.WriteError(ex, true);
            }

        }

        private void btnPythonName_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Any file may be picked. The path only goes into the text box until SaveBasic
                // stores it.
                System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtPythonDLL.Text = dlg.FileName;
                    ShowStatus("Python configuration loaded.");
                }

            }
            catch (Exception ex)
            {
                Diagnostic.Console.WriteError(ex, true);
                ShowStatus("Error in loading python config : " + ex.Message);
            }



        }

        private void btnLocation_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The chosen folder fills txtLocation, which SaveWordManager stores.
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtLocation.Text = dlg.SelectedPath;
                    ShowStatus("Location Configuration loaded.");
                }

            }
            catch (Exception ex)
            {
                Diagnostic.Console.WriteError(ex, true);
                ShowStatus("Error in loading location : " + ex.Message);
            }
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {

                // The native handle exists only once the window has been shown, so it is read here
                // rather than in the constructor. It is narrowed to int and then to uint before
                // registration.
                uint handle = (uint)(int)(new WindowInteropHelper(this)).Handle;
                Setup.Instance.ContextWindowsRegistry.MyWindows.Add(handle);
                // The window edits the shared configuration object from Setup rather than a copy
                // it makes itself.
                configOption = Setup.Instance.Config;
                // If one loader throws, the loaders after it do not run. Only the error message is
                // then shown, and the controls those loaders would fill keep their XAML defaults.
                LoadBasic();
                LoadGenerative();
                LoadKeyboard();
                LoadWordManager();
                ShowStatus("Basic Configuration loaded.");

            }
            catch (Exception ex)
            {
                Diagnostic.Console.WriteError(ex, true);
                ShowStatus("Error in loading config : " + ex.Message);
            }
        }

        private void btnLogFilePathBrowse_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The chosen folder becomes the log path, which SaveKeyboard stores.
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    txtLogFilePath.Text = dlg.SelectedPath;
                    ShowStatus("Location Configuration loaded.");
                }

            }
            catch (Exception ex)
            {
                Diagnostic.Console.WriteError(ex, true);
                ShowStatus("Error in loading location : " + ex.Message);
            }
        }
    }
}
