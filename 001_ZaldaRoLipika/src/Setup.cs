/*
 * A process-wide singleton that holds the configuration, the word manager, the context window
 * registry, and a Python-backed GPT service created on demand. StartUp must run before GPT,
 * GetWordManager, IsAISupported or IsTestEnabled, because each of them reads Config.
 */
using Kamolika.Python;
using ZaldaRo.ML.Data;
using ZaldaRo.Word.Config;
using ZaldaRo.WindowsKeyMapper.Controller;
using Lipika.NET48.Keyboard.GUI;
using System;
using System.Net;
using System.Windows.Forms;

namespace ZaldaRo.Lipika
{
    public class Setup
    {
        public static Setup Instance { get; set; } = new Setup();
        public IWordManager WordManager { get; set; }
        public ContextManager ContextWindowsRegistry { get; set; }
        public Setup()
        {
            // Process-wide setting: request bodies are sent without waiting for a 100-Continue
            // reply. It takes effect as soon as the static Instance is built.
            ServicePointManager.Expect100Continue = false;
        }
        public ConfigOption StartUp(string option="")
        {
            Config = ConfigOption.Read(option);
            return Config;
        }
        public ConfigOption Config { get; set; }

        private IGPT4Service gpt;

        /// <summary>
        /// The Kamolika runtime, started on first use from the settings PythonHome (the Python
        /// library file), PythonEnvironment (PYTHONHOME) and PythonScript.
        /// </summary>
        public IGPT4Service GPT
        {
            get
            {
                // Built once, on the first get. Settings changed after that do not reach the
                // existing instance.
                this.gpt ??= new GPT4Python(new PythonConfiguration
                {
                    LocationOfPythonDLLInTheDisk = this.Config.GetSetting("PythonHome"),
                    EnvironmentPath = this.Config.GetSetting("PythonEnvironment"),
                    RootPythonFile = this.Config.GetSetting("PythonScript")
                });
                return this.gpt;
            }
        }


        public IWordManager GetWordManager()
        {

            // GetWordManager reads Setup.Instance.Config, not this.Config. If creation throws,
            // WordManager stays null and the next call tries again. If ReadSpeller or the cast
            // throws after the assignment, the manager is kept and is not reloaded.
            if (WordManager == null)
            {
                try 
                {
                    var corpus = Setup.Instance.Config.GetSetting("CorpusLocation");
                    var workspace = Setup.Instance.Config.GetSetting("Workspace");
                    var nativeManager = new NativeFactoryManager();
                    this.WordManager = nativeManager.CreateWordManager(corpus, workspace);
                    ((ZaldaRo.ML.Data.WordManager)this.WordManager).ReadSpeller();
                }
                catch (Exception ex)
                {

                    MessageBox.Show("Loading error: " + ex.Message);
                }
               
            }
            
            return this.WordManager;
        }
        public bool IsAISupported()
        {
            // Both checks read Instance.Config, whichever Setup object they are called on.
            return Instance.Config.GetBoolean(global::Lipika.NET48.Keyboard.GUI.SettingConstant.Generative.AIEnabled);
        }
        public bool IsTestEnabled()
        {
            return Instance.Config.GetBoolean(global::Lipika.NET48.Keyboard.GUI.SettingConstant.Generative.TestEnabled);
        }

    }
}
