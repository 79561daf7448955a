/*
 * Generates a poem with the local poetry model and writes its lines into a notepad control.
 * Button_Click awaits the generation, then queues the line appends onto the UI dispatcher through
 * UpdateModelView. Failures are written into the same notepad through DebugLine.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace ZaldaRo.Lipika.GUI
{
    /// <summary>
    /// Interaction logic for PreviewFeature.xaml
    /// </summary>
    public partial class PreviewFeature : Window
    {
        public PreviewFeature()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Posts the action to the dispatcher at Background priority from a thread-pool task, so
        /// the caller returns at once and the work waits behind higher-priority UI work. Exceptions
        /// thrown inside the action go only to the debug output.
        /// </summary>
        private void UpdateModelView(Action code)
        {
            Task.Run(() =>
            {
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, new Action(() =>
                {
                    try
                    {
                        code();
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Debug.WriteLine("Error in invoke." + ex.Message);
                    }
                }));
            });
        }

        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each click builds a new generator over the shared word manager from
                // Setup.Instance.
                var localKamolika = new ZaldaRo.ML.Poetry.LocalKamolika(Setup.Instance.WordManager);
                var poem = await localKamolika.WriteRubix();
                var lines = poem.Lines;

                UpdateModelView(() => {

                    foreach (var line in lines)
                    {
                        txtNotepad.AppendLine(line.Representation);
                    }
                });
              
            }
            catch(Exception ex)
            {
                DebugLine("Some error happend." + ex.ToString());
            }
        }

        /// <summary>
        /// Dispatcher.Invoke blocks until the append has run on the UI thread.
        /// </summary>
        private void DebugLine(string line)
        {
            this.txtNotepad.Dispatcher.Invoke(new Action(() =>
            {
                this.txtNotepad.AppendTextThreadSafe(Environment.NewLine + line);
            }));
        }
    }
}
