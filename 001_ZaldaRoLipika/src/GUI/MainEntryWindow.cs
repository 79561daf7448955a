/*
 * Tray menu handlers for this window: one restores, shows and focuses it, one shuts the whole
 * application down, and one opens a new notepad with no arguments each time it is clicked.
 */
using System;
using System.Windows;

namespace ZaldaRo.Lipika.GUI
{
    /// <summary>
    /// The window behind the tray icon and its menu.
    /// </summary>
    public class MainEntryWindow : Window
    {
        public void OpenMenuItem_Click(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = WindowState.Normal;
            this.Activate();
        }

        public void ExitMenuItem_Click(object sender, EventArgs e)
        {
            Application.Current.Shutdown();
        }

        public void OpenNotepadIconMenuItem_Click(object sender, EventArgs e)
        {
            new NotePad(new string[0]).Show();
        }
    }
}
