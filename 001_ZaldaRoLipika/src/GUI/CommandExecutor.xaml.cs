/*
 * Hosts a command window whose DataContext is a ScanModel and whose notepad text box collects
 * status lines. UpdateNotePad hands each append to UpdateModelView, which queues it on the
 * application dispatcher from a thread-pool task, so the text changes later on the UI thread and
 * not during the call. StartWordServerIfNotStarted launches python.exe on app.py inside the folder
 * named by the shared static config, then marks the server as started and posts a ready note.
 */
using ZaldaRo.Word.Config;
using System;
using System.Diagnostics;
using System.Threading;
using CancellationTokenSource = System.Threading.CancellationTokenSource;
using Task = System.Threading.Tasks.Task;
using XZen.Blogger.Utility;
using Action = System.Action;

namespace ZaldaRo.Lipika.GUI
{
    /// <summary>
    /// Interaction logic for CommandExecutor.xaml
    /// </summary>
    public partial class CommandExecutor
    {
        /// <summary>
        /// Read once for the type and shared by every window instance; it supplies the folder used
        /// to launch the python process.
        /// </summary>
        static ConfigOption config = ConfigOption.Read("");
        Process process;
        bool serverStarted = false;
        ScanModel model = new ScanModel();
        CancellationTokenSource lastToken = new CancellationTokenSource();

        /// <summary>
        /// The model's values are set before it becomes the DataContext, so bindings read them when
        /// they first attach.
        /// </summary>
        public CommandExecutor()
        {
            InitializeComponent();
            model.Url = "todo";
            model.Owner = "self";
            DataContext = model;
        }

        private void BtnGo_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
              

            }catch(System.Exception xe)
            {
                Debug.WriteLine(xe.ToString());
            }

        }
        private void UpdateNotePad(string line)
        {
            this.UpdateModelView(() =>
            {
                // The read and the write happen together inside the dispatched action, so each
                // queued line appends to whatever text is current when it runs.
                txtNotepad.Text = txtNotepad.Text + Environment.NewLine + line;
            });
        }
        private void UpdateModelView(Action code)
        {
            Task.Run(() =>
            {
                // Background priority lets input and rendering work that is already queued run
                // first; BeginInvoke returns without waiting.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, code);
            });

        }
      
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

   
  

        private void CloseScope()
        {
       
        }

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {

        }

        private void StartWordServerIfNotStarted()
        {
            Task.Run(() =>
            {
               
                var folder = config.ZaldaRoServiceUrl;
                process = new System.Diagnostics.Process();
                // ZaldaRoServiceUrl is used as a folder path: it is both the script folder and
                // the working directory.
                process.StartInfo = new System.Diagnostics.ProcessStartInfo("python.exe", folder + @"\app.py");
                // The python process starts with the script's folder as its current directory.
                process.StartInfo.WorkingDirectory = folder;
                process.StartInfo.UseShellExecute = false;
              
                process.Start();
                Console.WriteLine("\n=======================\nEnter a key to start:");

            });
            // These run right after the task is queued, before the launch inside it has
            // necessarily happened.
            serverStarted = true;
            UpdateNotePad("App is ready to take command");
        }
    }
}
