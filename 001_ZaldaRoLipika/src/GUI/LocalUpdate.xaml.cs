/*
 * Lets the user pick a source folder, which defaults to the desktop, and copies it with
 * FXCOPY.COPY into the repository folder of a DiskDb rooted at the current directory.
 * UpdateRepoFolder initialises the database folder first and then copies. btnUpdate_Click shows
 * the outcome in a message box.
 */
using ZaldaRo.Lipika.Model;
using ZaldaRo.Word;
using ZaldaRo.Word.IO;
using System;
using System.Diagnostics;
using System.Windows;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using DialogResult = System.Windows.Forms.DialogResult;
using Environment = System.Environment;
using Action = System.Action;
using MessageBox = System.Windows.MessageBox;

namespace ZaldaRo.Lipika.GUI
{
	/// <summary>
	/// Interaction logic for LocalUpdate.xaml
	/// </summary>
	public partial class LocalUpdate : Window
	{
		public LocalUpdate()
		{
			this.InitializeComponent();
			this.txtSourceFolder.Text = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
		}

		private void browseSource_Click(object sender, RoutedEventArgs e)
		{
			using (var folderDialog = new FolderBrowserDialog())
			{
				// The dialog opens at the user profile folder; the text box keeps its old value
				// unless OK is chosen.
				folderDialog.RootFolder = Environment.SpecialFolder.UserProfile;
				DialogResult result = folderDialog.ShowDialog();
				if (result == System.Windows.Forms.DialogResult.OK)
				{
					this.txtSourceFolder.Text = folderDialog.SelectedPath;
				}
			}
		}

		private void btnUpdate_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				// The message is shown whenever the copy returns without throwing; an error is
				// shown in its place.
				this.UpdateRepoFolder();
				MessageBox.Show("Folder initiated, have not found any data file.");
			}
			catch( Exception ex)
			{
				Debug.WriteLine("Error in update :" + ex.Message);
				MessageBox.Show("Error in update :" + ex.Message);
			}
		}

		/// <summary>
		/// Dispatcher.Invoke blocks the caller until the append has run on the UI thread.
		/// </summary>
		private void WriteLine(string line)
		{
			this.Dispatcher.Invoke(() => {
				this.txtNotepad.AppendTextThreadSafe(Environment.NewLine + line);
			});
		}
        public void UpdateRepoFolder()
        {
            DiskDb diskDb = new DiskDb(System.Environment.CurrentDirectory);
            // Initialisation comes before the copy, which targets this DiskDb's repository root.
            diskDb.InitDbFolder("");
            FXCOPY.COPY(this.txtSourceFolder.Text, diskDb.RepoRepository.RootDirectory);
        }
    }
}
