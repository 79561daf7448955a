/*
 * Lists downloadable releases and installs one by extracting its zip archive over the document
 * repository of the corpus. The constructor opens a DiskDb at the configured corpus location, and
 * both Window_Loaded and the refresh button fill the list from the UpdateAvailable helper.
 * Clicking a list item downloads that release's file and extracts it into the repository root.
 * Errors from listing or installing are shown in message boxes rather than thrown. Closing only
 * hides the window, so the same instance and its state can be shown again.
 */
using ZaldaRo.Lipika.Config;
using ZaldaRo.Word.Config;
using ZaldaRo.Word.IO;
using System;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace ZaldaRo.Lipika.GUI
{
    /// <summary>
    /// Interaction logic for OnlineUpdate.xaml
    /// </summary>
    public partial class OnlineUpdate : Window
    {
        /// <summary>
        /// Opened once in the constructor; its document repository root is where downloaded
        /// archives are extracted.
        /// </summary>
        DiskDb db;
        /// <summary>
        /// One helper serves both the list loading and the download handler.
        /// </summary>
        UpdateAvailable updater = new UpdateAvailable();
        ConfigOption _config;


        /// <summary>
        /// The option must hold a CorpusLocation setting, and the database folder is prepared here
        /// before any update can be extracted into it.
        /// </summary>
        public OnlineUpdate(ConfigOption option)
        {
            _config = option;
            InitializeComponent();
            db = new DiskDb(option.GetSetting("CorpusLocation"));
            db.InitDbFolder("");
        }
        private void UpdateButton_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs before the item is selected. Sender is the ListViewItem container, whose Content is
        /// the bound ReleaseData row. The release link goes to the downloader, which returns a
        /// local file path. That file is read as a zip and extracted into the repository root with
        /// overwrite set to true, so files already present are replaced. Any failure in the cast,
        /// download or extraction ends in the catch.
        /// </summary>
        private async void ListViewItem_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                ListViewItem? item = sender as ListViewItem;
                if (item != null)
                {

                    ReleaseData? model = (ReleaseData)item.Content;
                    if (model != null)
                    {
                        string url = model.UpdateLink;
                        string filename = await updater.DownloadFileFromGoogleDrive(url);

                        // The using block closes the downloaded file after extraction; the
                        // ZipArchive reads directly from this stream.
                        using (var io = System.IO.File.OpenRead(filename))
                        {
                            var archive = new ZipArchive(io);
                            archive.ExtractToDirectory(db.DocumentRepository.RootDirectory, true);
                            MessageBox.Show("Update success:");
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Upload Failed." + ex.Message);
            }

        }

        /// <summary>
        /// Walks up the visual tree from the clicked element until it reaches a DataGridCell or a
        /// DataGridColumnHeader, and returns at the null check when the click was on neither. For a
        /// cell, it keeps walking up to the containing DataGridRow and asks FindRowIndex for that
        /// row's position.
        /// </summary>
        private void DataGrid_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            DependencyObject? dep = (DependencyObject)e.OriginalSource;

            while ((dep != null) && !(dep is DataGridCell) && !(dep is DataGridColumnHeader))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep == null) return;
            if ((dep is DataGridColumnHeader))
            {
                DataGridColumnHeader? columnHeader = dep as DataGridColumnHeader;
            }
            if ((dep is DataGridCell))
            {
                DataGridCell? dataGridCell = dep as DataGridCell;
            }

            if ((dep is DataGridCell))
            {
                DataGridCell? cell = dep as DataGridCell;
                while ((dep != null) && !(dep is DataGridRow))
                {
                    dep = VisualTreeHelper.GetParent(dep);
                }

                DataGridRow? row = dep as DataGridRow;
                int rowIndex = FindRowIndex(row);
            }
        }
        /// <summary>
        /// The owning DataGrid is found from the row container itself, and its item container
        /// generator maps the row back to an item index.
        /// </summary>
        private int FindRowIndex(DataGridRow row)
        {
            var dataGrid = ItemsControl.ItemsControlFromItemContainer(row) as DataGrid;
            int index = dataGrid.ItemContainerGenerator.IndexFromContainer(row);
            return index;
        }

        /// <summary>
        /// Reads the value a cell shows by taking the binding path of the cell's bound column and
        /// looking that name up among the row item's properties through TypeDescriptor. The path is
        /// matched as a single property name, so it must name one direct property of the item.
        /// </summary>
        private object ExtractBoundValue(DataGridRow row, DataGridCell cell)
        {

            // find the dgBoundColumn of the cell's column
            DataGridBoundColumn? column = cell.Column as DataGridBoundColumn;

            // find the property path of the column binding
            System.Windows.Data.Binding binding = column.Binding as System.Windows.Data.Binding;
            string path = binding.Path.Path;

            // fetch the path's value on the row object
            object item = row.Item;
            System.ComponentModel.PropertyDescriptorCollection props = System.ComponentModel.TypeDescriptor.GetProperties(item);
            System.ComponentModel.PropertyDescriptor pd = props[path];
            object result = pd.GetValue(item);

            return result;
        }

        /// <summary>
        /// Manual refresh: replaces the list's source with a fresh result from the helper.
        /// </summary>
        private async void GetUpdates_Click(object sender, RoutedEventArgs e)
        {

            try
            {
                this.listUpdates.ItemsSource = await updater.GetAvailableUpdatesList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Hides rather than closes, so the window can be shown again with its list and database
        /// intact.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Fills the list as soon as the window loads; on failure the message is shown and the list
        /// stays as it was.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.listUpdates.ItemsSource = await updater.GetAvailableUpdatesList();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
