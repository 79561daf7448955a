/*
 * Hosts the main editor window of a poetry-writing notepad. It wires a rich text box to a shared
 * word dictionary (Setup.Instance.WordManager) that supplies next, previous, suggested and rhyming
 * words and generates poems. A login dialog runs on the first key press, mouse entry or
 * login/logoff menu click while nobody is logged in, and after the first login attempt the
 * dictionary is loaded once. Long operations bracket their work with StartUIEvent and StopUIEvent,
 * which share one timer field and drive the status text and progress bar. Work that touches
 * controls or the view model's lists is posted to the UI dispatcher through ThreadSafe. File
 * commands track the open path in currentFileName and reflect it in the window title.
 */
using Kamolika.Python.Configuration;
using ZaldaRo.Indian;
using ZaldaRo.Lipika.Config;
using ZaldaRo.Lipika.GUI;
using ZaldaRo.Lipika.GUI.Controls;
using ZaldaRo.Lipika.Model;
using ZaldaRo.ML.Builder;
using ZaldaRo.Word.Config;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using Poetry = ZaldaRo.ML.Poetry;

namespace ZaldaRo.Lipika;

/// <summary>
/// Interaction logic for notepad.xaml
/// </summary>
public partial class NotePad : Window, INotifyPropertyChanged
{
    /// <summary>
    /// Window title as defined in the XAML, captured in the constructor before any file name is
    /// appended; GetFileTitle builds on it.
    /// </summary>
    private readonly string givenTitle;
    private MainModel model;
    /// <summary>
    /// Set to true by TxtNotepad_TextChanged whenever the document reports at least one change.
    /// </summary>
    private bool dirty = false;
    /// <summary>
    /// Mirrors the key-up checkbox; when true, selection changes trigger the debounced suggestion
    /// and rhyme lookups instead of the cheap word/line refresh.
    /// </summary>
    private bool detectKeyUpAndFire = false;
    /// <summary>
    /// Counts ShowSuggestedWords runs; it is raised and lowered only inside the dispatched action,
    /// so it is touched only on the UI thread.
    /// </summary>
    private int SuggestInQueue = 0;

    public bool IsDictionaryLoaded { get; private set; } = false;
    public uint MyHandle { get; set; } = 0;
    /// <summary>
    /// Counts in-flight context lookups; ShowContexualWords turns new requests away while it is
    /// above one, and ShowRhymers also raises and lowers it.
    /// </summary>
    private int ContextInQueue = 0;
    /// <summary>
    /// Path of the file last opened or saved; an empty string means the document is untitled, which
    /// makes Save fall through to Save As.
    /// </summary>
    private string currentFileName = "";

    #region Properties

    /// <summary>
    /// With a file open the title becomes "&lt;given title&gt; : &lt;full path&gt;", for example
    /// "Notepad : C:\poems\a.txt"; with no file it is the plain given title.
    /// </summary>
    public string GetFileTitle()
    {
        if (!string.IsNullOrEmpty(currentFileName))
        {
            return givenTitle + " : " + currentFileName;
        }
        else
        {
            return givenTitle;
        }
    }
    /// <summary>
    /// Setting the model raises PropertyChanged("ViewModel"), so bindings on this window pick up a
    /// replaced model.
    /// </summary>
    public MainModel ViewModel
    {
        get { return model; }
        set
        {
            model = value;
            NotifyPropertyChanged("ViewModel");
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;

    private void NotifyPropertyChanged(string property)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged.Invoke(this, new PropertyChangedEventArgs(property));
        }
    }

    /// <summary>
    /// Created in Window_Loaded; StartUIEvent and StopUIEvent dereference it with '!', so they must
    /// not run before the window has loaded.
    /// </summary>
    TimeProgress? stopwatch; //Stopwatch for timing model
    LoginByEmail login = null;
    DateTime? loggedInAt = null;
    /// <summary>
    /// The setter only records the time and writes a debug line with the current user name, so
    /// Login assigns UserName before setting this.
    /// </summary>
    public DateTime? LoggedInAt
    {
        get => loggedInAt;
        set
        {
            loggedInAt = value;
            System.Diagnostics.Debug.WriteLine("Logging in, the username: " + ViewModel.UserName);
        }
    }

    #endregion Properties

    private PoetryBuildConfig buildconfig = null;
    /// <summary>
    /// Created lazily on first read, so callers always get an instance; poetry commands either
    /// clone it or overwrite fields on it.
    /// </summary>
    public PoetryBuildConfig Buildconfig
    {
        get
        {
            buildconfig ??= new PoetryBuildConfig();
            return buildconfig;
        }
        set
        {
            buildconfig = value;
        }
    }
    #region UI Life Cycle

    /// <summary>
    /// Builds the view model, initialises it and sets the initial status and word before making it
    /// the DataContext of the UI root, so the first binding pass already sees those values.
    /// </summary>
    public NotePad(string[] args)
    {
        InitializeComponent();
        this.givenTitle = this.Title;
        ViewModel = new MainModel();
        ViewModel.Init();
        ViewModel.Status = "Initializing backend service...";
        ViewModel.Word = DateTime.Now.ToString();
        // Binds to the backing field directly; it holds the same instance that the ViewModel
        // setter just stored.
        UI.DataContext = model;

        if (dirty)
        {

        }

    }
    
    // Handler for ContextMenuOpening event on the text box  
    private void TxtNotepad_ContextMenuOpening(object sender, ContextMenuEventArgs e)
    {
        // Check if the sender is a RichTextBox  
        RichTextBox? textBox = sender as RichTextBox;
        if (textBox == null) return;

        // Get the context menu associated with the text box  
        ContextMenu contextMenu = textBox.ContextMenu;
        // Positions the menu relative to the text box so that the offsets below are measured from
        // the box's top-left corner.
        contextMenu.PlacementTarget = textBox;
        contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.RelativePoint;

        TextPointer end = textBox.Selection.End;
        if (end == null) return;

        // Rectangle of the character after the selection end, in text-box coordinates; the menu
        // opens at its top-left, next to the caret rather than at the mouse.
        Rect caretRect = end.GetCharacterRect(LogicalDirection.Forward);
        contextMenu.HorizontalOffset = caretRect.X;
        contextMenu.VerticalOffset = caretRect.Y;
        contextMenu.IsOpen = true;
        // Marking the event handled stops WPF from opening the menu a second time at the default
        // mouse position.
        e.Handled = true;
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        try
        {
            // Get the HWND of the current window
            MyHandle = (uint)new System.Windows.Interop.WindowInteropHelper(this).Handle;
            txtNotepad.ContextMenuOpening += TxtNotepad_ContextMenuOpening;
            // The timer reports progress through OnTimeProgress; the handler posts the text update
            // to the dispatcher so it runs on the UI thread.
            stopwatch = new Kamolika.Python.Configuration.TimeProgress("Start", 100, 1000);
            stopwatch.OnTimeProgress = (x) =>
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    txtTimer.Text = $"{x.TickCount} Milli";
                }));
            };
            // Any failure in this setup is treated as fatal: the catch logs it and shuts the
            // application down.
            txtNotepad.InitWithText();
        }
        catch (Exception ex)
        {
            System.Diagnostics.Debug.WriteLine("Application can not load :" + ex.Message);
            Application.Current.Shutdown();
        }
    }

    private void Window_Afterloaded(object sender, EventArgs args)
    {
    }
    /// <summary>
    /// Shows the modal login dialog and maps its result code; loginStarted guards against a second
    /// dialog opening while one is already showing. Returns -100 when a login is already in
    /// progress, otherwise the dialog's LoginResult. The body runs synchronously and the result is
    /// wrapped in a completed task.
    /// </summary>
    private async Task<int> Login()
    {
        int logresult = -100;
        // loginStarted is cleared in the finally block, so the guard holds only while the dialog
        // is open; the next trigger after it closes can prompt again.
        if (!loginStarted.HasValue)
        {
            try
            {
                loginStarted = DateTime.Now;
                login = new LoginByEmail(Setup.Instance.Config);
                bool? closed = login.ShowDialog();

                logresult = login.LoginResult;
                // Result 1 records the user and the login time; 10 and 0 only write a debug line
                // when a login already exists; any other code closes this window.
                if (logresult == 1)
                {
                    ViewModel.UserName = login.UserName;
                    LoggedInAt = System.DateTime.Now;
                }
                else if (logresult == 10)
                {
                    if (IsLoggedIn())
                    {
                        System.Diagnostics.Debug.WriteLine("Already login, dont do anything else.");
                    }
                }
                else if (logresult == 0)
                {
                    if (IsLoggedIn())
                    {
                        System.Diagnostics.Debug.WriteLine("Already login, dont do anything else.");
                    }
                }
                else
                {
                    Close();
                }
            }
            catch (Exception ex)
            {
                LipikaMessageBox.Show(ex.Message);
            }
            finally
            {
                loginStarted = null;
            }

        }
        // Task.FromResult is already complete, so this await never suspends.
        return await Task.FromResult(logresult).ConfigureAwait(false);
    }

    private void Window_Exit(object sender, RoutedEventArgs e)
    {
        Close();
    }

    ~NotePad()
    {
    }
    #endregion UI Life Cycle

    #region EventHandler

    /// <summary>
    /// Each entry goes to the log console on a new line prefixed with the current date and time;
    /// the append helper is thread-safe, so background callers can use it.
    /// </summary>
    public void LogLine(string message)
    {
        this.richLogConsole.AppendTextThreadSafe($"{Environment.NewLine}{DateTime.Now}: {message}");
    }
    /// <summary>
    /// Appends to the editor, not the log, starting a new line first.
    /// </summary>
    private void WriteLine(string line)
    {
        this.txtNotepad.AppendTextThreadSafe(Environment.NewLine + line);
    }

    #endregion EventHandler

    #region Private Methods

    /// <summary>
    /// StartUIEvent runs on the caller's thread, the dictionary load runs on the thread pool, and
    /// StopUIEvent runs when it finishes; load errors are handled inside LoadWordDictionary, so
    /// this task does not fault for them.
    /// </summary>
    public async Task LoadDictionary()
    {
        StartUIEvent();
        await Task.Run(() =>
        {
            LoadWordDictionary();
        });
        StopUIEvent();
    }

    public void LoadWordDictionary()
    {
        try
        {
            Setup.Instance.GetWordManager();
            // Reached only if GetWordManager returns without throwing; on failure the flag stays
            // false and the user is shown a message instead.
            IsDictionaryLoaded = true;
        }
        catch (Exception ex)
        {
            Debug.WriteLine("Error in break :" + ex.Message);
            MessageBox.Show("Sorry, could not load workspace and repository. Please look for a _repo folder. " +
                    "Without a repository, application may not work correctly. If you still find some issue, "
                    + " Please try to update the model from 'About=>update' menu.",
            "Configuration Loading Error in the application !");
        }

    }

    /// <summary>
    /// Queues code onto the UI dispatcher at Background priority by way of a pool thread and
    /// returns at once, so callers cannot await it and the action runs after pending
    /// higher-priority UI work. Exceptions from the action are only written to debug output.
    /// </summary>
    private void ThreadSafe(Action code)
    {
        Task.Run(() =>
        {
            // Background priority lets input and rendering be processed before the queued action.
            Dispatcher.BeginInvoke(DispatcherPriority.Background,
            new Action(() =>
            {
                try
                {
                    code();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("Error in invoke." + ex.Message);
                }
            }));
        });
    }

    /// <summary>
    /// Starts the shared timer, sets the status to "Working.." and makes the progress bar
    /// indeterminate. The timer text is reset with a synchronous Invoke, so a background caller
    /// waits until the UI thread has applied it.
    /// </summary>
    private TimeProgress StartUIEvent()
    {
        stopwatch!.Start();
        UpdateStatus("Working..");
        StartProgress();
        this.Dispatcher.Invoke(new Action(() =>
        {
            txtTimer.Text = "1 Milli";
        }));
        return stopwatch;
    }
    /// <summary>
    /// Counterpart of StartUIEvent: closes the timer and posts the "Completed." status and the
    /// progress reset; the UI updates arrive asynchronously.
    /// </summary>
    private void StopUIEvent()
    {
        stopwatch!.Close();
        UpdateStatus("Completed.");
        StopProgress();
    }
    /// <summary>
    /// Both progress helpers post to the dispatcher, so they can be called from any thread.
    /// </summary>
    private void StartProgress()
    {
        Dispatcher.BeginInvoke(new Action(() =>
        {
            overallProgress.Value = 0;
            overallProgress.IsIndeterminate = true;
        }));
    }
    private void StopProgress()
    {
        Dispatcher.BeginInvoke(new Action(() =>
        {
            overallProgress.Value = 0;
            overallProgress.IsIndeterminate = false;
        }));
    }

    /// <summary>
    /// Status is written on the UI thread because the view model's Status is data-bound.
    /// </summary>
    private void UpdateStatus(string message)
    {
        Dispatcher.BeginInvoke(new Action(() =>
        {
            ViewModel.Status = message;
        }));
    }

    private delegate void UpdateTextCallback(string message);

    #endregion Private Methods

    #region Command Methods

    #region Login
    DateTime? loginStarted = null;
    DateTime? backEndInitialized = null;

    /// <summary>
    /// Being logged in means only that LoggedInAt has a value; LogOff_Click clears it to force a
    /// new prompt.
    /// </summary>
    private bool IsLoggedIn()
    {
        return LoggedInAt.HasValue;
    }
    #endregion
    /// <summary>
    /// On the UI thread, records the word under the caret and its position, shows a status message,
    /// and, when phrase is not empty, hands the phrase to the editor to put in place of the current
    /// word.
    /// </summary>
    private void ReplaceText(string phrase)
    {
        ThreadSafe(new Action(() =>
        {
            ViewModel.Word = this.txtNotepad.GetCurrentWord();
            ViewModel.Position = this.txtNotepad.ToPosition();
            ViewModel.Status = "Replacing " + ViewModel.Word + " with " + phrase;
            if (!string.IsNullOrEmpty(phrase))
            {
                this.txtNotepad.GetCurrentWordWithSuggested(phrase);
            }
        }));
    }
    /// <summary>
    /// Same replacement as ReplaceText but leaves Word, Position and Status unchanged.
    /// </summary>
    private void InsertALine(string phrase)
    {
        ThreadSafe(new Action(() =>
        {
            if (!string.IsNullOrEmpty(phrase))
            {
                this.txtNotepad.GetCurrentWordWithSuggested(phrase);
            }
        }));
    }
    private void ReplaceTextAfter(string phrase)
    {

        ThreadSafe(new Action(() =>
        {
            ViewModel.Word = this.txtNotepad.GetCurrentWord();
            ViewModel.Position = this.txtNotepad.ToPosition();
            ViewModel.Status = "Replacing " + ViewModel.Word + " with " + phrase;
            if (!string.IsNullOrEmpty(phrase))
            {
                this.txtNotepad.GetCurrentWordWithSuggested(phrase);
            }
        }));
    }
    private void ReplaceTextBefore(string phrase)
    {
        ThreadSafe(new Action(() =>
        {
            ViewModel.Word = this.txtNotepad.GetCurrentWord();
            ViewModel.Position = this.txtNotepad.CaretPosition.GetOffsetToPosition(this.txtNotepad.CaretPosition).ToString();
            ViewModel.Status = "Replacing " + ViewModel.Word + " with " + phrase;
            if (!string.IsNullOrEmpty(phrase))
            {
                this.txtNotepad.GetCurrentWordWithSuggested(phrase);
            }
        }));
    }

    #region Context Dictionary

    /// <summary>
    /// Always refreshes ViewModel.Word from the caret; only when loadcontext is true does it also
    /// query next, previous, suggested and rhyming words on a pool thread and refill the four
    /// view-model lists on the UI thread.
    /// </summary>
    private async Task ShowContexualWords(bool loadcontext = false)
    {
        string word = this.txtNotepad.GetCurrentWord();
        ThreadSafe(new Action(() =>
        {
            ViewModel.Word = word;
        }));

        // Key-up calls pass false, so typing only updates the word; F4, the menu and the debounced
        // menu command pass true.
        if (!loadcontext) return;
        // The counter is read before the task increments it, so two requests can pass this check
        // together; one above that is turned away with a status message.
        if (ContextInQueue > 1)
        {
            UpdateStatus("Operation in progress");
            return;
        }

        // The four dictionary queries run off the UI thread; only the list updates below are
        // marshalled back.
        await Task.Run(() =>
        {
            try
            {
                StartUIEvent();
                System.Threading.Interlocked.Increment(ref ContextInQueue);
                var nextWords = Setup.Instance.WordManager.NextWord(word, 20).Take(20).ToList();
                var otherWords = Setup.Instance.WordManager.PreviousWord(word, 20).Take(20).ToList();
                var rhymingWords = Setup.Instance.WordManager.GetRhymingWords(word, new int[] { 1, 2, 3, 4, 5, 6 }); // New list with updated rhyming words
                var suggestionWords = Setup.Instance.WordManager.GetWordSuggestion(word, 20, 5).Take(20).ToList();

                // Rhymes with Rank 1 are dropped, the rest are ordered by Rank descending and,
                // within equal rank, shorter words first, then cut to 20. For example ranks 1, 3,
                // 3 and 2 keep the two rank-3 words (shorter first) and then the rank-2 word.
                rhymingWords = rhymingWords
                    .Where(x => x.Rank > 1) // Remove words with Rank 1
                    .OrderByDescending(x => x.Rank) // Sort by Rank in descending order
                    .ThenBy(x => x.Word.Length) // Then sort by Word Length in ascending order
                    .Take(20) // Take the top 20
                    .ToList();

                // The clears and adds run on the UI thread together, so the view model's lists are
                // emptied and refilled inside one dispatched action.
                ThreadSafe(new Action(() =>
                {
                    ViewModel.NextWords.Clear();
                    ViewModel.PreviousWords.Clear();
                    ViewModel.Suggestions.Clear();
                    ViewModel.Rhymers.Clear();
                    nextWords.ForEach(x => { ViewModel.NextWords.Add(x); });
                    otherWords.ForEach(x => { ViewModel.PreviousWords.Add(x); });
                    rhymingWords.ForEach(x => { ViewModel.Rhymers.Add(x); });
                    suggestionWords.ForEach(x => { ViewModel.Suggestions.Add(x); });
                }));
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error in break :" + ex.Message);
            }
            finally
            {
                // Runs once the update has been queued, which can be before it is applied, so
                // "Completed." may show briefly ahead of the new lists.
                StopUIEvent();
                System.Threading.Interlocked.Decrement(ref ContextInQueue);
            }

        });
    }
    /// <summary>
    /// Refreshes only the rhyme list. The dictionary query runs inside ThreadSafe, i.e. on the UI
    /// thread. Unlike ShowContexualWords, it does not sort equal-rank rhymes by length.
    /// </summary>
    private void ShowRhymers()
    {
        string word = this.txtNotepad.GetCurrentWord();
        ViewModel.Word = word;
        StartUIEvent();

        // Shares ContextInQueue with ShowContexualWords, but never checks it, so it does not
        // refuse to run when the counter is high.
        ThreadSafe(new Action(() =>
        {
            try
            {
                System.Threading.Interlocked.Increment(ref ContextInQueue);
                var rhymingWords = Setup.Instance.WordManager.GetRhymingWords(ViewModel.Word, new int[] { 1, 2, 3, 4, 5, 6 }); // New list with updated rhyming words
                rhymingWords = rhymingWords
                   .Where(x => x.Rank > 1) // Remove words with Rank 1
                   .OrderByDescending(x => x.Rank) // Sort by Rank in descending order
                   .Take(20) // Take the top 20
                   .ToList();

                ViewModel.Rhymers.Clear();

                rhymingWords.ForEach(x => { ViewModel.Rhymers.Add(x); });

            }
            catch (Exception ex)
            {
                Debug.WriteLine("Error in break :" + ex.Message);
            }
            finally
            {
                StopUIEvent();
                System.Threading.Interlocked.Decrement(ref ContextInQueue);
            }

        }));
    }
    /// <summary>
    /// Refreshes next, previous and suggested words but not rhymes; used by the debounced selection
    /// handler together with ShowRhymers.
    /// </summary>
    private void ShowSuggestedWords()
    {
        string word = this.txtNotepad.GetCurrentWord();
        ViewModel.Word = word;
        StartUIEvent();
        // StartUIEvent has already run, so the refusal path must stop the timer and progress bar
        // itself before reporting that work is in progress.
        if (SuggestInQueue > 1)
        {
            StopUIEvent();
            UpdateStatus("Operation in progress");
        }
        else
            ThreadSafe(new Action(() =>
            {
                try
                {
                    SuggestInQueue++;
                    var nextWords = Setup.Instance.WordManager.NextWord(ViewModel.Word, 20).Take(20).ToList();
                    var otherWords = Setup.Instance.WordManager.PreviousWord(ViewModel.Word, 20).Take(20).ToList();
                    var suggestionWords = Setup.Instance.WordManager.GetWordSuggestion(ViewModel.Word, 20, 5).Take(20).ToList();

                    ViewModel.NextWords.Clear();
                    ViewModel.PreviousWords.Clear();
                    ViewModel.Suggestions.Clear();
                    nextWords.ForEach(x => { ViewModel.NextWords.Add(x); });
                    otherWords.ForEach(x => { ViewModel.PreviousWords.Add(x); });
                    suggestionWords.ForEach(x => { ViewModel.Suggestions.Add(x); });
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("Error in break :" + ex.Message);
                }
                finally
                {
                    StopUIEvent();
                    SuggestInQueue--;
                }

            }));
    }
    /// <summary>
    /// Splits the editor text on single spaces and logs an akshar count for each piece; two spaces
    /// in a row produce an empty piece, which is counted and logged too.
    /// </summary>
    private void CountWord()
    {
        string seed = this.txtNotepad.GetText();

        ThreadSafe(new Action(() =>
        {
            var lines = new List<string>();
            seed.Split(" ").ToList().ForEach(w =>
            {
                int count = Setup.Instance.WordManager.GetAksharCount(w);
                string line = "The word " + w + " has " + count.ToString() + " Akshar";
                lines.Add(line);
            });
            lines.ForEach(x =>
            {
                this.LogLine(x);
            });
        }
        ));
    }

    #endregion Context Dictionary
    #endregion Command Methods

    #region Event Handlers

    /// <summary>
    /// Logs in, then loads the dictionary only the first time a login attempt completes; any
    /// exception here shuts the application down.
    /// </summary>
    private async void Login_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            await Login().ConfigureAwait(true);
            if (!backEndInitialized.HasValue)
            {
                await LoadDictionary().ConfigureAwait(true);
                backEndInitialized = System.DateTime.Now;
            }
        }
        catch (Exception ex)
        {
            Application.Current.Shutdown();
        }
    }
    /// <summary>
    /// Clearing LoggedInAt first makes the login dialog appear again; the dictionary is not
    /// reloaded if it was already initialised.
    /// </summary>
    private async void LogOff_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            LoggedInAt = null;
            await Login().ConfigureAwait(true);
            if (!backEndInitialized.HasValue)
            {
                await LoadDictionary().ConfigureAwait(true);
                backEndInitialized = System.DateTime.Now;
            }
        }
        catch (Exception ex)
        {
            Application.Current.Shutdown();
        }
    }
    /// <summary>
    /// Any reported change marks the document dirty; the flag is never cleared in this class.
    /// </summary>
    private void TxtNotepad_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (e.Changes.Count > 0)
        {
            dirty = true;
        }

    }
    private void ContextPanel_Click(object sender, RoutedEventArgs e)
    {
        ToggleContextPanel();
    }
    #region Keyboard or Mouse Events
    /// <summary>
    /// F4 and F3 go through the keyUp debouncer (the same one the suggest-words menu uses), F12
    /// clears the document immediately, and any other key refreshes the current line and word
    /// without loading the context lists.
    /// </summary>
    private async void TxtNotepad_KeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.F4)
        {

            // The debouncer is given 1000 and the full context lookup; the debounced callback
            // ignores its parameter.
            keyUp.Debounce(1000, async (p) =>
            {
                await ShowContexualWords(true);
            });

        }
        else if (e.Key == Key.F3)
        {
            // Reuses the search menu handler, passing along this key event as its arguments.
            keyUp.Debounce(1000, (p) =>
            {
                mnuSearch_Click(sender, e);
            });
        }
        else if (e.Key == Key.F12)
        {
            // Clears every block in the document with no confirmation and without resetting
            // currentFileName.
            txtNotepad.Document.Blocks.Clear();
        }
        else
        {
            string currentLine = txtNotepad.GetCurrentLine();
            txtCurrentLine.Text = currentLine;
            await ShowContexualWords();
        }
    }

    /// <summary>
    /// With the checkbox off, a selection change updates the word and current line at once; with it
    /// on, the heavier suggestion and rhyme refresh goes through the selectedChange debouncer
    /// instead.
    /// </summary>
    private void TxtNotepad_SelectionChanged(object sender, RoutedEventArgs e)
    {
        if (!detectKeyUpAndFire)
        {
            string word = this.txtNotepad.GetCurrentWord();
            ViewModel.Word = word;
            string currentline = txtNotepad.GetCurrentLine();
            txtCurrentLine.Text = currentline;
        }
        else
            selectedChange.Debounce(1000, (p) =>
            {
                string word = this.txtNotepad.GetCurrentWord();
                ViewModel.Word = word;
                ShowSuggestedWords();
                ShowRhymers();
            });
    }

    private DebounceDispatcher keyUp = new DebounceDispatcher();
    private DebounceDispatcher selectedChange = new DebounceDispatcher();
    private DebounceDispatcher hotkeyChange = new DebounceDispatcher();

    private void ListSuggestion_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        ReplaceText(ViewModel.SelectedSuggestion);
    }
    /// <summary>
    /// Next words are inserted as words (isword true), previous words with isword false;
    /// suggestions and rhymes instead replace the current word through ReplaceText.
    /// </summary>
    private void listNextWords_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        this.txtNotepad.InsertNextWordWithSuggested(ViewModel.SelectedNextWord, isword: true);
    }
    private void listPreviousWords_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        this.txtNotepad.InsertNextWordWithSuggested(ViewModel.SelectedPreviousWord, false);
    }
    private void listRhymer_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
        ReplaceText(ViewModel.SelectedRhyme);
    }

    private void ListSuggestion_KeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            ReplaceText(ViewModel.SelectedSuggestion);

        }

    }
    private void listNextWords_KeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            this.txtNotepad.InsertNextWordWithSuggested(ViewModel.SelectedNextWord, isword: true);
        }
    }
    private void listPreviousWords_KeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            this.txtNotepad.InsertNextWordWithSuggested(ViewModel.SelectedPreviousWord, isword: false);

        }
    }
    private void listRhymer_KeyUp(object sender, KeyEventArgs e)
    {
        if (e.Key == Key.Enter)
        {
            ReplaceText(ViewModel.SelectedRhyme);
        }
    }
    #endregion Keyboard or Mouse Events
    /// <summary>
    /// Ends every process whose name is "Python"; Process.Kill throws if a process cannot be ended,
    /// and the remaining processes are then not reached.
    /// </summary>
    private void CleanPython_Click(object sender, RoutedEventArgs e)
    {
        var pythonProcesses = System.Diagnostics.Process.GetProcessesByName("Python");
        foreach (var process in pythonProcesses)
        {
            process.Kill();
        }
    }


    #endregion Event Handlers

    private void mnuClear_Click(object sender, RoutedEventArgs e)
    {
        txtNotepad.Document.Blocks.Clear();

    }

    #region Context menu handlers
    #region Word, Line and Sentence Communication

  
    #endregion
    /// <summary>
    /// Opens the search dialog seeded with the word under the caret; only when it closes with OK is
    /// the chosen word inserted through the same path as the next-word list.
    /// </summary>
    private void mnuSearch_Click(object sender, RoutedEventArgs e)
    {
        Search search = new Search();
        this.ViewModel.Word = txtNotepad.GetCurrentWord();
        search.Manager = Setup.Instance.WordManager;
        search.Title = ViewModel.Word;
        search.GivenWord = ViewModel.Word;
        if (search.ShowDialog() ?? false)
        {
            var word = search.SelectedWord;
            this.txtNotepad.InsertNextWordWithSuggested(word);
        }
    }
    private async void mnuWord_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            await ShowContexualWords(true);
        }
        catch (Exception ex)
        {
            LogLine("Error happened in showing words :" + ex.ToString());
        }
    }
    private void BanglaText_Click(object sender, RoutedEventArgs e)
    {
        UTFText textLoad = new UTFText();
        textLoad.ShowDialog();
    }
    private void HotKey_Click(object sender, RoutedEventArgs e)
    {
        HotKey textLoad = new HotKey();
        textLoad.ShowDialog();
    }
    private void WordCount_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            CountWord();
        }
        catch (Exception ex)
        {
            LogLine("Error happened in word count : " + ex.ToString());
        }
    }
    private async void CustomPoetry_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            TextOption option = new TextOption();
            if (Buildconfig!=null)
            {
                option.Set(Buildconfig);
            }
            bool? closedByOK = option.ShowDialog();
            
            // A dialog result of null is not treated as cancel; only an explicit false stops here.
            if (closedByOK == false) return;
            // The edited options become the shared build config, so the next dialog opens with
            // them and later commands reuse them.
            Buildconfig = option.Config;
            StartUIEvent();
            var kamolika = new Poetry.LocalKamolika(Setup.Instance.WordManager);
            // ConfigureAwait(true) resumes on the UI thread, so the following ThreadSafe call only
            // defers the output to Background priority.
            var poem = await kamolika.WritePoem(Buildconfig).ConfigureAwait(true);

                // StopUIEvent runs inside the queued action; if WritePoem throws, the catch stops
                // the progress bar.
                ThreadSafe(new Action(() =>
                {
                    WritePoem(poem.Lines.ToList());
                    StopUIEvent();
                }));
            
        }
        catch (Exception ex)
        {
            LogLine("Error happened on : Custom poetry: " + ex.ToString());
            StopUIEvent();
        }
    }
    /// <summary>
    /// Uses the whole editor text as the sonnet seed; the poem is written to both the log and the
    /// editor, and the finally block stops the timer whether or not generation fails.
    /// </summary>
    private async void Sonnet_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            StartUIEvent();
            string seed = this.txtNotepad.GetText();
            var kamolika = new Poetry.LocalKamolika(Setup.Instance.WordManager);
            var poem = await kamolika.WriteSonnet(seed).ConfigureAwait(true);
            WritePoem(poem.Lines.ToList());

        }
        catch (Exception ex)
        {
            LogLine("Error happened on : Sonnet poetry:" + ex.ToString());
        }
        finally
        {
            StopUIEvent();
        }
    }

    private async void Backend_Click(object sender, RoutedEventArgs e)
    {
        try
        {
        }
        catch (Exception ex)
        {
            LogLine("Error happened on loading dictionary:" + ex.ToString());
        }
    }

    /// <summary>
    /// Writes the poem twice: to the log console (each line timestamped through LogLine) under a
    /// fixed header, then to the editor under a header, a separator, the lines and a localized date
    /// footer.
    /// </summary>
    public void WritePoem(List<PlainTextLine> lines)
    {
        LogLine("");
        LogLine("***********************************");
        LogLine("কবিতার-কঃ  অনামিকা সেন ***");
        LogLine(Environment.NewLine);

        lines.
            ForEach(x =>
        {
            LogLine(x.Representation);
        });
        LogLine(Environment.NewLine);

        WriteLine("");
        WriteLine("***********************************");
        WriteLine("কবিতার-কঃ  অনামিকা সেন ");
        WriteLine("-----------------------------");
        WriteLine(Environment.NewLine);
        lines.
           ForEach(x =>
           {
               WriteLine(x.Representation);
           });
        WriteLine("");
        // The date is formatted through the library's Bengali helper rather than the current
        // culture.
        WriteLine("তারিখঃ " + Speaker.Bengali.ToSafeDateString(DateTime.Now));
        WriteLine("**********************************");
    }

    #endregion Context menu handlers
    private void btnShowHideRightPanel_Click(object sender, RoutedEventArgs e)
    {
        ToggleContextPanel();
    }

    /// <summary>
    /// Hidden rather than Collapsed, so the hidden panel keeps its layout space.
    /// </summary>
    private void ToggleContextPanel()
    {
        if (panelRightPanel.Visibility == Visibility.Visible)
        {
            panelRightPanel.Visibility = Visibility.Hidden;
        }
        else
        {
            panelRightPanel.Visibility = Visibility.Visible;
        }

    }

    /// <summary>
    /// Logs a syllable count per space-separated piece to the debug output, the console and the log
    /// console; runs on the calling thread with no progress display.
    /// </summary>
    private void mnuSyllables_Click(object sender, RoutedEventArgs e)
    {
        string text = this.txtNotepad.GetText();
        String[] list = text.Split(' ');
        list.ToList().ForEach(w =>
        {
            var syllables = Setup.Instance.WordManager.GetSyllable(w);
            Debug.WriteLine($"Word: {w} =>  Syllable Count: {syllables.Count}");
            Console.WriteLine($"Word: {w} => Syllable Count: {syllables.Count}");
            this.LogLine($"Word: {w} => Syllable Count: {syllables.Count}");
        });

    }


    /// <summary>
    /// Generates one line continuing the current line and appends it to the editor.
    /// </summary>
    private async void SonnetNewLine_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            StartUIEvent();
            // Sets LineCount on the shared config itself rather than on a clone, so the value 1
            // stays for later commands that use Buildconfig.
            Buildconfig.LineCount = 1;
            string lastline = this.txtNotepad.GetCurrentLine();
            var kamolika = new Poetry.LocalKamolika(Setup.Instance.WordManager);
            var poem = await kamolika.WriteNextLine(Buildconfig, lastline).ConfigureAwait(true);
            ThreadSafe(new Action(() =>
            {
                foreach (var line in poem.Lines)
                {
                    this.txtNotepad.AppendLine(line.Representation);
                }

                StopUIEvent();
            }));

        }
        catch (Exception ex)
        {
            LogLine("Error happened on new line generation:" + ex.ToString());
            StopUIEvent();
        }
    }

    private void mnOption_Click(object sender, RoutedEventArgs e)
    {
        var config = new ZaldaRo.Lipika.GUI.ConfigWindow();
        if (config.ShowDialog() ?? false)
        {
            LipikaMessageBox.Show("Configuration saved, please close and reload the app");
        }
    }

    /// <summary>
    /// Offers .txt files only; on OK it stores the chosen path, writes the editor's plain text and
    /// updates the title.
    /// </summary>
    private void SaveAs_Click(object sender, RoutedEventArgs e)
    {

        // Configure save file dialog box
        var dlg = new SaveFileDialog();
        dlg.DefaultExt = ".txt"; // Default file extension
        dlg.Filter = "*.txt|*.txt"; // Filter files by extension

        // Show save file dialog box
        if (dlg.ShowDialog() == true)
        {
            try
            {
                // The path is stored before the write, so the title and later Save calls use it
                // even if the write throws.
                currentFileName = dlg.FileName;
                File.WriteAllText(currentFileName, txtNotepad.GetText());
                this.Title = GetFileTitle();
            }
            catch (Exception ex)
            {
                LipikaMessageBox.Show(ex.Message);
            }
        }
    }

    /// <summary>
    /// Untitled documents go through Save As; otherwise the text overwrites the stored path and
    /// errors are shown in a message box.
    /// </summary>
    private void Save_Click(object sender, RoutedEventArgs e)
    {
        if (string.IsNullOrEmpty(currentFileName))
        {
            SaveAs_Click(sender, e);
        }
        else
        {
            try
            {
                File.WriteAllText(currentFileName, txtNotepad.GetText());
            }
            catch (Exception ex)
            {
                LipikaMessageBox.Show(ex.Message);
            }
        }
    }

    private void Close_Click(object sender, RoutedEventArgs e)
    {
        currentFileName = "";
        txtNotepad.Document.Blocks.Clear();
        this.Title = GetFileTitle();
    }

    private void New_Click(object sender, RoutedEventArgs e)
    {
        currentFileName = "";
        txtNotepad.Document.Blocks.Clear();
        this.Title = GetFileTitle();
    }
    /// <summary>
    /// Replaces the document with the file's text and adopts its path; if reading fails, the error
    /// text is appended into the editor and currentFileName is left unchanged.
    /// </summary>
    private void Open_Click(object sender, RoutedEventArgs e)
    {
        // Configure open file dialog box
        var dlg = new Microsoft.Win32.OpenFileDialog();

        // Show open file dialog box
        if (dlg.ShowDialog() == true)
        {
            try
            {
                // The file is read before the document is cleared, so a read failure leaves the
                // current text in place.
                string text = File.ReadAllText(dlg.FileName);
                txtNotepad.Document.Blocks.Clear();
                txtNotepad.AppendTextThreadSafe(text);
                currentFileName = dlg.FileName;
                this.Title = GetFileTitle();
            }
            catch (Exception ex)
            {
                txtNotepad.AppendTextThreadSafe(ex.Message);
            }
        }
    }

    private void UpdateLocal_Click(object sender, RoutedEventArgs e)
    {
        var local = new LocalUpdate();
        local.Show();

    }

    private void UpdateOnline_Click(object sender, RoutedEventArgs e)
    {
        var local = new OnlineUpdate(Setup.Instance.Config);
        local.ShowDialog();
    }

    #region Rhymer
    #endregion

    /// <summary>
    /// Seeds the villanelle with the editor text and writes its lines in the order of
    /// LineRhymeScheme on the UI thread, stopping the timer after the output.
    /// </summary>
    private async void Villanelle_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            StartUIEvent();
            var kamolika = new Poetry.LocalKamolika(Setup.Instance.WordManager);
            var poem = await kamolika.WriteVillanelle(this.txtNotepad.GetText()).ConfigureAwait(true);
            ThreadSafe(new Action(() =>
            {
                foreach (var line in poem.LineRhymeScheme)
                {
                    // A "#" line is written before keys 4, 7, 10, 13 and 16; with keys counted
                    // from 1 this splits 19 lines into five groups of three and a last group of
                    // four.
                    if (line.Key == 4 || line.Key == 7 || line.Key == 10 || line.Key == 13 || line.Key == 16)
                    {
                        WriteLine("#");
                        WriteLine(line.Value.TextLine);
                    }
                    else
                    {
                        WriteLine(line.Value.TextLine);
                    }
                }

                StopUIEvent();
            }));

        }
        catch (Exception ex)
        {
            LogLine("Error happened on : Custom Villanelle:" + ex.ToString());
            StopUIEvent();
        }
    }

    /// <summary>
    /// Builds a two-line poem from the editor text using a copy of the shared config with fixed
    /// settings, and writes it to the editor between a header and a date footer.
    /// </summary>
    private async void Sloka_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            StartUIEvent();
            // Working on a clone keeps these fixed settings out of the shared Buildconfig used by
            // other commands.
            var slokconfig = Buildconfig.Clone();
            slokconfig.AksharCount = 22; // Word Cound / sentence count
            slokconfig.LineCount = 2;
            slokconfig.OddEvenEnabled = true;
            slokconfig.RhymeSheme = "";
            slokconfig.MinimumAntomil = 2;
            slokconfig.SeedText = this.txtNotepad.GetText();
            var kamolika = new Poetry.LocalKamolika(Setup.Instance.WordManager);
            var poem = await kamolika.WriteTwoLiner(slokconfig).ConfigureAwait(true);

            ThreadSafe(new Action(() =>
            {
                WriteLine("");
                WriteLine("***********************************");
                WriteLine("কবিতার-কঃ  অনামিকা সেন ");
                WriteLine("-----------------------------");
                WriteLine(Environment.NewLine);
                // The generated lines are appended in reverse of the order WriteTwoLiner returned
                // them.
                foreach (var line in poem.Lines.Reverse())
                {
                    txtNotepad.AppendLine(line.Representation);
                }
                WriteLine("");
                WriteLine("তারিখঃ " + Speaker.Bengali.ToSafeDateString(DateTime.Now));
                WriteLine("**********************************");
                StopUIEvent();
            }));

        }
        catch (Exception ex)
        {
            LogLine("Error happened on : Sloka poetry:" + ex.ToString());
            StopUIEvent();
        }
    }

    private void mnAbout_Click(object sender, RoutedEventArgs e)
    {
        var about = new AboutWindow(Setup.Instance.Config);
        about.Show();
    }

    private void Reload_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            LoadWordDictionary();
        }
        catch (Exception ex)
        {
            MessageBox.Show("Error in loading.", "Loading Error.");
        }
    }

    private void chkDetectKeyUp_Checked(object sender, RoutedEventArgs e)
    {
        // A null IsChecked (indeterminate) counts as unchecked.
        detectKeyUpAndFire = chkDetectKeyUp.IsChecked ?? false;
    }

    /// <summary>
    /// Any key press prompts for login until LoggedInAt is set; the dictionary load follows only
    /// the first time a login attempt completes.
    /// </summary>
    private async void UI_KeyDown(object sender, KeyEventArgs e)
    {
        if (!LoggedInAt.HasValue)
        {
            await Login().ConfigureAwait(true);
            if (!backEndInitialized.HasValue)
            {
                await LoadDictionary().ConfigureAwait(true);
                backEndInitialized = System.DateTime.Now;
            }
        }
    }

    /// <summary>
    /// Same lazy login as UI_KeyDown, triggered when the mouse enters the window.
    /// </summary>
    private async void UI_MouseEnter(object sender, MouseEventArgs e)
    {
        if (!LoggedInAt.HasValue)
        {
            await Login().ConfigureAwait(true);
            if (!backEndInitialized.HasValue)
            {
                await LoadDictionary().ConfigureAwait(true);
                backEndInitialized = System.DateTime.Now;
            }
        }
    }

    private void PreviewFeature_Click(object sender, RoutedEventArgs e)
    {
        var previewWindow = new PreviewFeature();
        previewWindow.ShowDialog();
    }
    /// <summary>
    /// Offers replacements for the text range at the caret; the range is replaced only when the
    /// dialog leaves a non-empty SelectedWord, whatever its dialog result.
    /// </summary>
    private void mnuIntReplace_Click(object sender, RoutedEventArgs e)
    {
        TextRange range = txtNotepad.GetCurrentTextRange();
        string text = range.Text;
        var txtReplacement = new IntelligentReplace(Setup.Instance.WordManager, text);
        var isok = txtReplacement.ShowDialog();
        string? selectedWord = txtReplacement.SelectedWord;
        if (string.IsNullOrEmpty(selectedWord))
        {

        }
        else
        {
            txtNotepad.ReplaceWord(range, selectedWord);
        }
    }
    /// <summary>
    /// Queues the full context lookup through the keyUp debouncer with 1000, the same path as
    /// pressing F4.
    /// </summary>
    private void mnuSuggestWords_Click(object sender, RoutedEventArgs e)
    {
        keyUp.Debounce(1000, async (p) =>
        {
            await ShowContexualWords(true);
        });
    }

    /// <summary>
    /// The button's content holds the current size as text; int.Parse throws if it is not a whole
    /// number.
    /// </summary>
    private void btnDecrese_Click(object sender, RoutedEventArgs e)
    {
        int value = int.Parse(btnValue.Content.ToString()!);
        // The size never drops below 1: at 1 the click does nothing; at 12 it becomes 11 and the
        // window font follows.
        if (value > 1)
        {
            value--;
            btnValue.Content = value.ToString();
            this.FontSize = value;
        }
    }

    private void btnIncrease_Click(object sender, RoutedEventArgs e)
    {
        int value = int.Parse(btnValue.Content.ToString()!);
        // The size never rises above 60: at 59 it becomes 60, at 60 the click does nothing.
        if (value < 60)
        {
            value++;
            btnValue.Content = value.ToString();
            this.FontSize = value;
        }
    }


    private void btnValue_Click(object sender, RoutedEventArgs e)
    {
        int value = int.Parse(btnValue.Content.ToString()!);
        // Reapplies the shown size only when it is below 60, so a value of 60 is not applied by
        // this button.
        if (value < 60)
            this.FontSize = value;
    }
    /// <summary>
    /// Generates a poem without seed text or progress display and appends its lines to the editor;
    /// errors are written to the log console.
    /// </summary>
    private async void Rubics_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            var kamolika = new Poetry.LocalKamolika(Setup.Instance.WordManager);
            var poem = await kamolika.WriteRubix().ConfigureAwait(true);
            ThreadSafe(new Action(() =>
            {
                foreach (var line in poem.Lines)
                {
                    this.txtNotepad.AppendLine(line.Representation);
                }
            }));

        }
        catch (Exception ex)
        {
            LogLine("Error happened on : Rubuics cube:" + ex.ToString());
        }
    }
    private void MenuItem_Click(object sender, RoutedEventArgs e)
    {

    }

    /// <summary>
    /// Asks the dictionary for every word before the save dialog is shown, so the lookup happens
    /// even if the user cancels.
    /// </summary>
    private void mnExport_Click(object sender, RoutedEventArgs e)
    {
        var words  = Setup.Instance.WordManager.GetAllWords();

        // Configure save file dialog box
        var dlg = new SaveFileDialog();
        if (dlg.ShowDialog() == true)
        {
            try
            {
                var fileName = dlg.FileName;
                // Opens in append mode with UTF-16 (Encoding.Unicode) and a 200-character buffer,
                // so exporting to an existing file adds to its end rather than replacing it.
                using (var file = new System.IO.StreamWriter(fileName, true ,System.Text.Encoding.Unicode, 200))
                {
                    var line = "Word,Tense,POS,Akshar,Sadhu";
                    file.WriteLine(line);
                    foreach (var item in words)
                    {
                        // Each word goes on its own line under the header row; a null word is
                        // written as an empty line.
                        line = item.Word ?? "";
                        file.WriteLine(line);
                    }
                }
            
                LipikaMessageBox.Show("Done.");
            }
            catch (Exception ex)
            {
                LipikaMessageBox.Show(ex.Message);
            }
        }
    }

    /// <summary>
    /// Echoes the current line into the editor and, if it is not empty, generates a poem from a
    /// copy of the shared config and appends its text.
    /// </summary>
    private async void RandomPoetry_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            StartUIEvent();
            string lastline = this.txtNotepad.GetCurrentLine();
            // The echo is written before the empty check, so an empty current line still leaves a
            // ":" line in the editor.
            WriteLine(":" + lastline + "\n\n");
            // Returning here still runs the finally block, so the timer and progress bar are
            // stopped.
            if (string.IsNullOrEmpty(lastline)) return;
            var config = Buildconfig.Clone();
            var kamolika = new Poetry.LocalKamolika(Setup.Instance.WordManager);
            var todaysPoem = await kamolika.WritePoem(config).ConfigureAwait(true);
            WriteLine(todaysPoem.GetText());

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
    /// On OK, appends the text produced by the prompt window to the editor on a new line.
    /// </summary>
    private void WriteAny_Click(object sender, RoutedEventArgs e)
    {
        var textprompt = new GUI.AI.TextPromptWindow();
        if (textprompt.ShowDialog() ?? false)
        {
            WriteLine(textprompt.GeneratedText);
        }
    }
    /// <summary>
    /// Replaces the in-memory options with a freshly constructed ConfigOption and writes them out
    /// at once, with no confirmation.
    /// </summary>
    private void mnuReset_Click(object sender, RoutedEventArgs e)
    {
        Setup.Instance.Config = new ConfigOption();
        ConfigOption.Write(Setup.Instance.Config);
        LipikaMessageBox.Show("Options reset.");
    }
}
