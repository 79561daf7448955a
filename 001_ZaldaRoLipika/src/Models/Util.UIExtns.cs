/*
 * Extension methods for WPF windows. One clears the minimize and maximize bits from the native
 * window style, and one reads a private WPF field to tell whether the window was shown as a
 * dialog. The rest build a tray icon whose menu items call handlers on MainEntryWindow.
 * AddNotifyIcon creates a NotificationMenu and passes it to SetupMenu. UnSetupMenu must later get
 * the same window and menu, so that its -= removes the very delegates SetupMenu attached, before
 * it disposes the icon.
 */
using ZaldaRo.Lipika.GUI;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Forms;

using ZaldaRo.WindowsKeyMapper;


namespace ZaldaRo.Lipika.Models
{
    public static class UtilityExtn
    {
        private const int GWL_STYLE = -16;       //hex -10
        private const int WS_MAXIMIZEBOX = 0x10000;       // maximize button
        private const int WS_MINIMIZEBOX = 0x20000;       // minimize button

        public static void HideMinimizeAndMaximizeButtons(this Window window)
        {
            // The native window must already exist, because the handle is zero before that.
            var hwnd = (uint)new WindowInteropHelper(window).Handle;
            var currentStyle = WindowsHelper.GetWindowLong(hwnd, GWL_STYLE);
            // Only the two bits are cleared and every other style bit is kept. For example,
            // 0x16CF0000 becomes 0x16CC0000.
            WindowsHelper.SetWindowLong(hwnd, GWL_STYLE, (currentStyle & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX));
        }
        public static bool IsModal(this Window window)
        {
            // Reflection on WPF's non-public _showingAsDialog field, which holds the modal flag
            // for windows shown through ShowDialog.
            return (bool)typeof(Window).GetField(
                "_showingAsDialog",
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance).GetValue(window);
        }

        public static NotificationMenu AddNotifyIcon(this MainEntryWindow window, ContextMenuStrip menu)
        {
            var notificationMenu = new NotificationMenu();
            SetupMenu(window, notificationMenu, menu);

            return notificationMenu;
        }
        public static void SetupMenu(this MainEntryWindow window, NotificationMenu menu, ContextMenuStrip contextMenu)
        {
            menu.notifyIcon = new NotifyIcon();
            menu.notifyIcon.BalloonTipText = $"The app Lipika 1.0 has been minimised. Click the tray icon to show.";
            menu.notifyIcon.BalloonTipTitle = $"Lipika 1.0";
            menu.notifyIcon.Text = $"Lipika 1.0";
            // A relative path, so it resolves against the process's current directory.
            menu.notifyIcon.Icon = new System.Drawing.Icon("Data/Icons/lipikalogo.ico");
            menu.openNotifyIconMenuItem.Click += window.OpenMenuItem_Click;
            menu.exitNotifyIconMenuItem.Click += window.ExitMenuItem_Click;

            
            menu.openNotepadIconMenuItem.Click += window.OpenNotepadIconMenuItem_Click;


            // The context menu ends up as the open item, a separator, then exit.
            contextMenu.Items.Add(menu.openNotifyIconMenuItem);
            contextMenu.Items.Add(new ToolStripSeparator());
            contextMenu.Items.Add(menu.exitNotifyIconMenuItem);
            menu.notifyIcon.ContextMenuStrip = contextMenu;
        }
        public static void UnSetupMenu(this MainEntryWindow window, NotificationMenu menu)
        {
            menu.openNotifyIconMenuItem.Click -= window.OpenMenuItem_Click;
            menu.exitNotifyIconMenuItem.Click -= window.ExitMenuItem_Click;

            menu.openNotepadIconMenuItem.Click -= window.OpenNotepadIconMenuItem_Click;
            menu.exitNotifyIconMenuItem.Dispose();
            menu.notifyIcon?.Icon?.Dispose();
            menu.notifyIcon?.Dispose();
            // Clearing the reference makes later null-conditional calls on notifyIcon do nothing.
            menu.notifyIcon = null;
        }
    }
    /// <summary>
    /// The three menu items are built with fixed text when the object is created. notifyIcon stays
    /// null until SetupMenu assigns it.
    /// </summary>
    public class NotificationMenu
    {
        public NotifyIcon notifyIcon { get; set; }
        public ToolStripMenuItem openNotifyIconMenuItem { get; set; } = new ToolStripMenuItem()
        { Text = "Open Lipika 1.0" };
        public ToolStripMenuItem openNotepadIconMenuItem { get; set; } = new ToolStripMenuItem()
        { Text = "Open LipiPad" };
        public ToolStripMenuItem exitNotifyIconMenuItem { get; set; } = new ToolStripMenuItem()
        { Text = "Exit" };

    }
}
