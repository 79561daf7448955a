/*
 * Runs a WPF dialog for browsing, editing, adding and deleting stored prompt texts, and for
 * generating poetry from a seed text. On load it puts the seed text into the prompt editor and
 * builds a tree of prompts grouped by user. Selecting or double-clicking a prompt leaf makes that
 * prompt current and shows it in the editor and status boxes. Save, Add and Remove each open their
 * own short-lived SQLiteDbContext, and Add and Remove leave the tree as it is, so Refresh is
 * needed to see the change. Generation picks a backend from configuration and writes the result to
 * the poetry tab, and OK hands that text back through GeneratedText with a true dialog result.
 */
using Kamolika.Python;
using Kamolika.Python.Data;
using ZaldaRo.ML.Poetry;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace ZaldaRo.Lipika.GUI.AI
{
    public partial class TextPromptWindow : Window
    {
        SQLiteDbContext db;
        /// <summary>
        /// The prompt that Save and Remove act on. Tree selection or a double-click sets it, and a
        /// successful delete clears it. It is a detached entity loaded by LoadData.
        /// </summary>
        PromptText current;
        /// <summary>
        /// Local generator that WritePoetry uses when the configured backend is not "Python". The
        /// parameterless constructor builds one from the shared word manager, and the other
        /// constructor takes the caller's instance.
        /// </summary>
        LocalKamolika _kamolika;

        /// <summary>
        /// The caller reads this after the dialog returns. WritePoetry sets it, and btnOK_Click
        /// sets it from the poetry tab.
        /// </summary>
        public string GeneratedText
        {
            get; set;
        }

        /// <summary>
        /// Default seed for the parameterless constructor. Window_Loaded puts it into the prompt
        /// editor, not into the seed box that WritePoetry reads.
        /// </summary>
        public string SeedText
        {
            get; set;
        } = "মন থেকে মাধুরী এ রকম একটা গর্বিত শব্দকে আমরা কাছাকাছি টেনে এনেছি";

        public TextPromptWindow()
        {
            _kamolika = new LocalKamolika(Setup.Instance.WordManager);
            InitializeComponent();
            richPoetryText.Document.Blocks.Clear();
        }

        public TextPromptWindow(LocalKamolika kamolika, string seed)
        {
            _kamolika = kamolika;
            SeedText = seed;
            InitializeComponent();
            richPoetryText.Document.Blocks.Clear();
        }

        public void WriteLine(string line)
        {
            // Each entry goes on a new line and starts with the local timestamp, in the form
            // "<date time> | Loaded data list".
            richLogConsole.AppendTextThreadSafe($"{Environment.NewLine}{DateTime.Now} | {line}");
        }

        /// <summary>
        /// Runs on the UI thread. The context is disposed before FillTree runs, so the tree holds
        /// detached PromptText entities.
        /// </summary>
        void LoadData()
        {
            List<PromptText> list = new List<PromptText>();
            using (var db = new SQLiteDbContext())
            {
                list = db.Prompts.ToList();
            }
            WriteLine("Fetched data list, loading");

            FillTree(list);

            WriteLine("Loaded data list");
            // Every reload also empties the poetry tab, so a Refresh discards generated text that
            // was not yet accepted.
            richPoetryText.Document.Blocks.Clear();
        }

        /// <summary>
        /// Builds a collapsed node whose header is a 16x16 icon from the application's Resources
        /// folder next to a label. The model goes into Tag so that handlers can tell node kinds
        /// apart by type.
        /// </summary>
        TreeViewItem GetTreeViewItem(object model, string text, string imagePath)
        {
            // Create a custom TreeViewItem
            TreeViewItem item = new TreeViewItem();
            item.IsExpanded = false;
            item.Tag = model;

            // Create a StackPanel to hold the image and label
            StackPanel stackPanel = new StackPanel();
            stackPanel.Orientation = Orientation.Horizontal;

            // Create a custom Image
            Image image = new Image();
            image.Source = new System.Windows.Media.Imaging.BitmapImage(
                new Uri("pack://application:,,,/Resources/" + imagePath));
            image.Width = 16;
            image.Height = 16;

            // Create a Label
            System.Windows.Controls.Label label = new System.Windows.Controls.Label();
            label.Content = text;

            // Add the image and label to the StackPanel
            stackPanel.Children.Add(image);
            stackPanel.Children.Add(label);

            // Set the StackPanel as the header for the TreeViewItem
            item.Header = stackPanel;
            return item;
        }

        void FillTree(List<PromptText> promptTexts)
        {
            treePrompt.Items.Clear();

            // The single root node is tagged with the whole list, and user nodes are tagged with
            // their anonymous group, so only leaves carry a PromptText.
            treePrompt.Items.Add(GetTreeViewItem(promptTexts, "Prompts", "022.png"));
            // Groups by User in first-seen order. For example, prompts by A, B and A give node A
            // with two prompts, then node B.
            var dataset = promptTexts.GroupBy(p => p.User, (key, g) => new { UserName = key, Prompts = g.ToList() }).ToList();

            foreach (var data in dataset)
            {
                // This is always the root added above, because the tree was cleared first.
                var item = treePrompt.Items.GetItemAt(0) as TreeViewItem;

                var userItem = GetTreeViewItem(data, data.UserName, "010.png");

                item.Items.Add(userItem);

                foreach (var d in data.Prompts)
                {
                    var actionItem = GetTreeViewItem(d, d.Name, "072.png");
                    userItem.Items.Add(actionItem);
                    // Reloads a leaf into the editor on double-click, which matters when the leaf
                    // is already selected and SelectedItemChanged will not fire again. It checks
                    // e.Source and its Tag, so only a PromptText node changes the editor.
                    actionItem.MouseDoubleClick += (object o, System.Windows.Input.MouseButtonEventArgs e) =>
                    {
                        var treeViewItem = e.Source;
                        if (treeViewItem != null && treeViewItem is TreeViewItem)
                        {
                            var tag = (treeViewItem as TreeViewItem).Tag;
                            if (tag != null && tag is PromptText)
                            {
                                PromptText item = (PromptText)tag;
                                richPromptText.Document.Blocks.Clear();
                                richPromptText.AppendLine(item.Text);
                                current = item;
                                FillStatus();
                            }
                        }
                    };
                }
            }
        }

        /// <summary>
        /// If current is null, every box is set to null. The status box shows the ID, and the last
        /// box shows the Updated time.
        /// </summary>
        void FillStatus()
        {
            txtUser.Text = current?.User;
            txtName.Text = current?.Name;
            txtStatus.Text = current?.ID;
            txtBackEnd.Text = current?.Updated.ToString();
        }

        /// <summary>
        /// Copies the edited name, user and editor text into the detached current entity and saves
        /// it through Update. The tree labels keep their old text until the next LoadData.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StartUIEvent();
                if (current != null)
                {
                    WriteLine("Saving current data.");
                    current.Name = txtName.Text;
                    current.User = txtUser.Text;
                    current.Text = richPromptText.GetText();
                    current.Updated = DateTime.Now;
                    using (var db = new SQLiteDbContext())
                    {
                        db.Prompts.Update(current);
                        db.SaveChanges();
                    }
                    WriteLine("The model data saved.");
                }
            }
            catch (Exception ex)
            {
                // Errors go to a message box, and the finally block still stops the progress
                // indicator.
                LipikaMessageBox.Show(ex.Message);
            }
            finally
            {
                StopUIEvent();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                StartUIEvent();

                // The seed is added after clearing and before LoadData. LoadData clears only the
                // poetry box, so the seed stays in the editor.
                this.richPromptText.Document.Blocks.Clear();
                this.richPoetryText.Document.Blocks.Clear();
                this.richPromptText.AppendText(this.SeedText);
                this.LoadData();
            }
            catch (Exception ex)
            {
                LipikaMessageBox.Show(ex.Message);
            }
            finally
            {
                StopUIEvent();
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StartUIEvent();
                WriteLine("Creating new value.");
                // Builds a new prompt from the current form with a fixed Model value. It is
                // neither added to the tree nor made current, so Save still targets the previously
                // selected prompt.
                var model = new PromptText
                {
                    User = txtUser.Text,
                    Text = richPromptText.GetText(),
                    Model = "openai",
                    Name = txtName.Text,
                };
                using (var db = new SQLiteDbContext())
                {
                    db.Prompts.Add(model);
                    db.SaveChanges();
                }
                WriteLine("New value created, please refresh.");
            }
            catch (Exception ex)
            {
                LipikaMessageBox.Show(ex.Message);
            }
            finally
            {
                StopUIEvent();
            }
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StartUIEvent();
                this.LoadData();
            }
            catch (Exception ex)
            {
                LipikaMessageBox.Show(ex.Message);
            }
            finally
            {
                StopUIEvent();
            }
        }

        /// <summary>
        /// Only leaf nodes carry a PromptText Tag. Selecting the root or a user node leaves current
        /// and the editor unchanged.
        /// </summary>
        private void treePrompt_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                StartUIEvent();
                var selected = e.NewValue;
                if (selected != null && selected is TreeViewItem)
                {
                    var tag = (selected as TreeViewItem).Tag;
                    if (tag != null && tag is PromptText)
                    {
                        PromptText item = (PromptText)tag;
                        richPromptText.Document.Blocks.Clear();
                        richPromptText.AppendLine(item.Text);
                        current = item;
                        FillStatus();
                    }
                }
            }
            catch (Exception ex)
            {
                LipikaMessageBox.Show(ex.Message);
            }
            finally
            {
                StopUIEvent();
            }
        }

        private void btnRemove_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StartUIEvent();
                if (current != null)
                {
                    WriteLine("Trying to delete: " + current.Name + " ");
                    using (var db = new SQLiteDbContext())
                    {
                        // Deletes the detached current entity by its key. current is cleared only
                        // after SaveChanges succeeds, while the tree node and the status boxes
                        // keep showing the prompt until a refresh.
                        db.Prompts.Remove(current);
                        db.SaveChanges();
                        current = null;
                    }
                    WriteLine("Item removed, please refresh window.");
                }
            }
            catch (Exception ex)
            {
                LipikaMessageBox.Show(ex.Message);
            }
            finally
            {
                StopUIEvent();
            }
        }

        /// <summary>
        /// This handler is async void, so every exception from WritePoetry has to be caught here.
        /// </summary>
        private async void btnTry_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                StartUIEvent();
                await WritePoetry();
            }
            catch (Exception ex)
            {
                LipikaMessageBox.Show(ex.Message);
            }
            finally
            {
                StopUIEvent();
            }
        }

        /// <summary>
        /// The input comes from the seed box, not from the prompt editor.
        /// </summary>
        async Task<string> WritePoetry()
        {
            var seedtext = this.richSeedText.GetText();
            // The "Python" path runs synchronously on the UI thread and uses only GeneratedText
            // from its result.
            if (Setup.Instance.Config.LipikaBackend == "Python")
            {
                var poem = Setup.Instance.GPT.GenerateBanglaByEnglishPrompt(seedtext);
                this.GeneratedText = poem.GeneratedText;
            }
            else
            {
                // Asks for 32 lines, AksharCount 32 and the "prose" scheme. The returned lines are
                // then joined with newlines, so the lines "a" and "b" become "a", a newline, then
                // "b".
                var config = new ML.Builder.PoetryBuildConfig
                {
                    SeedText = seedtext,
                    LineCount = 32,
                    AksharCount = 32,
                    RhymeSheme = "prose"
                };
                var poem = await _kamolika.WritePoem(config);
                this.GeneratedText = string.Join(Environment.NewLine, poem.Lines.Select(x => x.Line));
            }
            
            richPoetryText.Document.Blocks.Clear();
            richPoetryText.AppendText(this.GeneratedText);
            // Switches to the third tab so the result is visible.
            this.topTabControl.SelectedIndex = 2;
            return this.GeneratedText;
        }


        /// <summary>
        /// Sets only a flag, with no counting, so when operations overlap the first one to finish
        /// stops the indicator.
        /// </summary>
        private void StopUIEvent()
        {
            overallProgress.IsIndeterminate = false;
        }

        private void StartUIEvent()
        {
            overallProgress.IsIndeterminate = true;
        }

        /// <summary>
        /// Reports a false dialog result and hides the window.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Hide();
        }

        /// <summary>
        /// Text already in the poetry tab is returned as is. Generation runs only when the tab is
        /// empty, and the window hides only once there is text. If generation throws, the error is
        /// shown and the window stays open.
        /// </summary>
        private async void btnOK_Click(object sender, RoutedEventArgs e)
        {
            this.GeneratedText = this.richPoetryText.GetText();
            if (string.IsNullOrEmpty(GeneratedText))
            {
                try
                {
                    this.GeneratedText = await this.WritePoetry();
                }
                catch (Exception ex)
                {
                    LipikaMessageBox.Show(ex.Message);
                }
            }
            if (!string.IsNullOrEmpty(GeneratedText))
            {
                DialogResult = true;
                Hide();
            }
        }
    }
}
