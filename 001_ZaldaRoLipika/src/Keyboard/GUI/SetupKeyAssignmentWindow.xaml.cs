/*
 * A WPF window that exposes a list of key map layouts and a selected pressed key as settable
 * properties, and when loaded adds its own native window handle to the shared setup instance's
 * context window registry.
 */
using ZaldaRo.Lipika.Models;
using ZaldaRo.WindowsKeyMapper.Models;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interop;
using XZen.Core;

namespace Keyboard.GUI
{
    public partial class SetupKeyAssignmentWindow : Window
	{
		public List<KeyMapsLayout> Maps { get; set; }
		public VirtualKeyArgs SelectedPressedKey { get; set; }

		public SetupKeyAssignmentWindow()
		{
			InitializeComponent();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				//Add This window to Context Registry InWindows
				uint curWin = (uint)new WindowInteropHelper(this).Handle;
				ZaldaRo.Lipika.Setup.Instance.ContextWindowsRegistry.MyWindows.Add(curWin);
			}
			catch (Exception ex)
			{
				// Any failure while getting the handle or registering it is logged and not
				// rethrown.
				XZen.Core.Diagnostic.Console.WriteError(ex, true);
			}
		}
	}
}
