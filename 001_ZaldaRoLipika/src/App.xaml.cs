using System.Windows;
using ZaldaRo.WindowsKeyMapper.Controller;

namespace ZaldaRo.Lipika
{
    public partial class App : Application
    {
        /// <summary>
        /// Reads lipika.json from the current folder, registers the window registry and opens the
        /// notepad with the command line.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            Setup.Instance.StartUp("");
            Setup.Instance.ContextWindowsRegistry = new ContextManager();
            new NotePad(e.Args).Show();
        }
    }
}
