/*
 * Lets the user type text in a notepad box, pick source and target languages, and choose a writing
 * template from menu items, then sends the generated text to the window held in SelectedContext.
 * Loading the window fills the language combo boxes and registers this window's own handle in the
 * shared context-window registry. Each menu handler calls Generate with a template name. When AI
 * is supported, Generate fills the template and sends the prompt to the text controller,
 * translating to and from English as needed; otherwise a locally built poem is sent line by line.
 * DialogResult records whether text was sent.
 */
using ZaldaRo.Lipika.Controller;
using ZaldaRo.ML;
using ZaldaRo.WindowsKeyMapper;
using ZaldaRo.WindowsKeyMapper.Controller;
using ZaldaRo.WindowsKeyMapper.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using XZen.Core.Diagnostic;

namespace ZaldaRo.Lipika.GUI
{
    /// <summary>
    /// Interaction logic for PromptWindow.xaml
    /// </summary>
    public partial class PromptWindow : Window
    {
        public uint MyHandle { get; set; } = 0;
        public ContextManager ContextManager { get; set; }
        public WindowContext SelectedContext { get; set; }
        public UnicodeInfo SelectedKey { get; set; }
        /// <summary>
        /// Bound to the language combo boxes in InitComboBox; Sources and Targets hold the same two
        /// entries.
        /// </summary>
        public ObservableCollection<LanguageOption> Sources = new ObservableCollection<LanguageOption>();
        public ObservableCollection<LanguageOption> Targets = new ObservableCollection<LanguageOption>();
        /// <summary>
        /// Templates are found by Name in Generate, so each menu handler's string must match one of
        /// these names exactly.
        /// </summary>
        public List<TemplateOption> Templates = new List<TemplateOption>();
        public LanguageOption SelectedSource { get; set; }
        public LanguageOption SelectedTarget { get; set; }
        public TemplateOption SelectedTemplate { get; set; }
        public class LanguageOption
        {
            public string Language { get; set; }
            public string LanguageCode { get; set; }
            public bool IsSelected { get; set; }
        }
        TextController controller = new TextController();

        public class TemplateOption
        {
            public string Name { get; set; }
            public string Purpose { get; set; }
            public string LanguageCode { get; set; }
            public string Template { get; set; }
            /// <summary>
            /// Placeholder name to value; each key replaces its {key} in Template. The sample
            /// values are overwritten on every AI generation.
            /// </summary>
            public Dictionary<string, string> Variables { get; set; } = new Dictionary<string, string>();
        }

        public PromptWindow(WindowContext context)
        {
            SelectedContext = context;
            InitializeComponent();
        }

        /// <summary>
        /// Runs from Window_Loaded, so it adds its entries once for each load.
        /// </summary>
        public void InitComboBox()
        {
            Sources.Add(new LanguageOption { LanguageCode = "en", IsSelected = true, Language = "English" });
            Sources.Add(new LanguageOption { LanguageCode = "bn", IsSelected = true, Language = "বাংলা" });

            Targets.Add(new LanguageOption { LanguageCode = "en", IsSelected = true, Language = "English" });
            Targets.Add(new LanguageOption { LanguageCode = "bn", IsSelected = true, Language = "বাংলা" });

            Templates.Add(new TemplateOption { LanguageCode = "en", Name = "Generic", Purpose="Simple Text", Template = "{text}", Variables = new Dictionary<string, string> { { "text","what is truth" } } });
            Templates.Add(new TemplateOption { LanguageCode = "en", Name = "Poetry", Purpose = "Poetry", Template = "Write a poetry on topic: {text}", Variables = new Dictionary<string, string> { { "text", "what is truth" } } });
            Templates.Add(new TemplateOption { LanguageCode = "en", Name = "Article", Purpose = "News Article", Template = "Write a paragraph about: {text}", Variables = new Dictionary<string, string> { { "text", "what is truth" } } });
            Templates.Add(new TemplateOption { LanguageCode = "en", Name = "Facebook", Purpose = "Social Media", Template = "Write a social media post for {medianame} using trending features, be concise and crips. Your topic here : {text}", Variables = new Dictionary<string, string> { { "text", "what is truth" }, { "medianame", "facebook" } } });
            // Last() makes "bn" the default for both source and target, and First() makes
            // "Generic" the default template.
            SelectedSource = Sources.Last();
            SelectedTarget = Targets.Last();
            SelectedTemplate = Templates.First();

            // WPF does not allow ItemsSource to be set while Items still holds entries, so Items
            // is cleared first.
            cmbLanguageSource.Items.Clear();
            cmbLanguageSource.ItemsSource = Sources;
            cmbLanguageSource.SelectedItem = SelectedSource;

            cmbLanguageTarget.Items.Clear();
            cmbLanguageTarget.ItemsSource = Targets;
            cmbLanguageTarget.SelectedItem = SelectedTarget;
        }

        public void OnWindowContextChanged(object sender, WindowContext context)
        {
        }

        public string InputString { get; set; }

        /// <summary>
        /// Holds the trimmed notepad text from the most recent Generate call, or null before the
        /// first one.
        /// </summary>
        public string SelectedText
        {
            get
            {
                return InputString;
            }
        }


        /// <summary>
        /// Lowercased display text of the source combo box, not the LanguageCode of the selected
        /// option.
        /// </summary>
        public string SelectedLanguage
        {
            get
            {
                return cmbLanguageSource.Text.ToLower();
            }
        }

        public string TargetWindowTitle { get; internal set; }

        /// <summary>
        /// async void, so any error inside reaches the user only through the catch block below,
        /// which appends its message to the notepad.
        /// </summary>
        private async void Generate(string templateName)
        {
            try
            {
                // Without a target context there is nowhere to send text, so a notice goes into
                // the notepad and nothing is generated.
                if (SelectedContext == null)
                {
                    txtNotepad.AppendText("Windows not activated to get the text!!");
                    return;
                }

                prgLoading.IsIndeterminate = true;
                InputString = txtNotepad.GetText().Trim();
                string processedText = "";
                if (Setup.Instance.IsAISupported())
                {
                    string plainTextAsPassedByUser = InputString;
                    LanguageOption src = cmbLanguageSource.SelectedItem as LanguageOption;
                    LanguageOption dest = cmbLanguageTarget.SelectedItem as LanguageOption;
                    // Language and template are read from the live controls and list at click
                    // time, not from the Selected properties.
                    TemplateOption template = Templates.Where(x => x.Name == templateName).FirstOrDefault();

                    string promptText = template.Template.Trim();
                    string generatedText = promptText;
                    // The prompt is always built in English, so only non-English input is
                    // translated first; with source "bn", the text goes bn to en.
                    if (src.LanguageCode != "en")
                    {
                        plainTextAsPassedByUser = await controller.TranslateByLibraryAsync(plainTextAsPassedByUser, src.LanguageCode, "en");
                    }
                    // This writes into the shared template object, so the stored Variables keep
                    // the last input. Setting "medianame" on templates without that placeholder
                    // adds a key that matches nothing.
                    template.Variables["text"] = plainTextAsPassedByUser;
                    template.Variables["medianame"] = "facebook";
                    // Example: the Facebook template with input "rain" becomes "Write a social
                    // media post for facebook using trending features, be concise and crips. Your
                    // topic here : rain".
                    foreach (var v in template.Variables)
                    {
                        promptText = promptText.Replace("{" + v.Key + "}", v.Value);
                    }
                    generatedText = await controller.GetSimpleOllamaChatAsync(promptText, 600);

                    processedText = generatedText.ToString();
                    // The reply is in English, so it is translated only when the target is not
                    // "en". With the default target "bn", the reply is translated en to bn.
                    if (dest.LanguageCode != "en")
                    {
                        processedText = await controller.TranslateByLibraryAsync(generatedText, "en", dest.LanguageCode);
                    }
                    await SelectedContext?.EventHub.ConsumeTextAsync(processedText, SelectedContext.WindowHandle);
                }
                else
                {
                    // Fallback when AI is unsupported: the template name is ignored, and a 40-line
                    // poem with 24 akshars per line is built from the word manager.
                    ZaldaRo.ML.Data.IWordManager manager = Setup.Instance.WordManager;
                    ZaldaRo.ML.Builder.PoetryBuildConfig model = new ZaldaRo.ML.Builder.PoetryBuildConfig();
                    model.LineCount = 40;
                    model.AksharCount = 24;
                    ZaldaRo.ML.Poetry.LocalKamolika author = new ZaldaRo.ML.Poetry.LocalKamolika(manager);
                    ZaldaRo.ML.Poetry.Poem poem = await author.WriteSonnet(model);
                    // Each line is sent to the target window and logged separately, not joined
                    // into one string.
                    foreach (ZaldaRo.ML.Builder.PlainTextLine item in poem.Lines)
                    {
                        string generatedText = item.ToLine();
                        await SelectedContext?.EventHub.ConsumeTextAsync(generatedText, SelectedContext.WindowHandle);
                        XZen.Core.Diagnostic.Console.WriteLine(generatedText);
                    }                    
                }

                // Reached only if every send succeeded, because an exception skips to the catch
                // block and leaves the dialog open.
                DialogResult = true;
                this.Hide();
            }
            catch (Exception ex)
            {
                txtNotepad.AppendText(ex.Message);
            }
            finally
            {
                // The spinner stops on every path, including the early return and errors.
                prgLoading.IsIndeterminate = false;
            }

        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Hide();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                InitComboBox();
                // The native handle exists only after the window is loaded, which is why this runs
                // here rather than in the constructor. The IntPtr is narrowed to uint.
                this.MyHandle = (uint)new System.Windows.Interop.WindowInteropHelper(this).Handle;
                ZaldaRo.Lipika.Setup.Instance.ContextWindowsRegistry.MyWindows.Add(MyHandle);
                // Shows which window will receive the text. Errors here are logged rather than
                // shown in the window.
                lblHandle.Text = SelectedContext.WindowHandle.ToString() ?? "";
                lblTitle.Text = SelectedContext.WindowTitle;
            }
            catch (Exception ex)
            {
                XZen.Core.Diagnostic.Console.WriteError(ex, true);
            }
        }

        private void mnuPoetry_Click(object sender, RoutedEventArgs e)
        {
            Generate("Poetry");
        }

        private void mnuArticle_Click(object sender, RoutedEventArgs e)
        {
            Generate("Article");
        }

        private void mnuFacebook_Click(object sender, RoutedEventArgs e)
        {
            Generate("Facebook");
        }

        /// <summary>
        /// The Blog menu item uses the "Generic" template, which passes the input through as the
        /// whole prompt.
        /// </summary>
        private void mnuBlog_Click(object sender, RoutedEventArgs e)
        {
            Generate("Generic");
        }
    }
}
