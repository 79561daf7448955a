/*
 * Offers replacement words for a given word through an IWordManager and returns the word the user
 * clicks. On load it fills the word box and both size boxes from the input word and its akshar
 * count. Search turns the size box into a list of sizes and runs either a plain prefix, suffix and
 * size search or, when rhyming is not unchecked, a rhyme search, adding up to 100 results to
 * LikeWordList. Clicking a result stores its text in SelectedWord and closes the window.
 */
using ZaldaRo.ML.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using XZen.Blogger.Models;

namespace ZaldaRo.Lipika.GUI.Controls
{
	/// <summary>
	/// Interaction logic for IntelligentReplace.xaml
	/// </summary>
	public partial class IntelligentReplace : Window
	{
		public ObservableCollection<LikeWord> LikeWordList = new ObservableCollection<LikeWord>();

		private IWordManager _manager;

		public IntelligentReplace(IWordManager manager, string searchWord)
		{
			this.InputWord = searchWord;
			_manager = manager;
			InitializeComponent();
		}

		public string InputWord
		{
			get; set;
		}

		public string SelectedWord
		{
			get; set;
		}


		private async void btnSearch_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				List<int> accurates = new List<int>() { 1, 2, 3, 4 };
				// These default sizes apply only when the size box is empty, and Window_Loaded
				// normally fills it.
				List<int> sizes = new List<int>() { 2, 3, 4, 5, 6, 7, 8 };

				string word = this.txtWord.Text;
				string prefix = this.txtPrefix.Text;
				string suffix = this.txtSuffix.Text;
				string rsize = this.txtSize.Text;
				string givensize = this.txtWordSize.Text;
				bool? toRhyme = this.chkRhyming.IsChecked;
				// Splits on commas, semicolons and spaces, so "3, 4" gives [3, 4]. A non-number
				// throws, and the catch shows the error.
				if (!string.IsNullOrEmpty(rsize))
					sizes = rsize.Split(",; ".ToArray(), StringSplitOptions.RemoveEmptyEntries).Select(x => int.Parse(x)).ToList();

				// Only an explicit false takes the plain search, which passes an empty given word.
				// An unset checkbox (null) takes the rhyme branch.
				if (toRhyme == false)
				{
					var words = await _manager.SearchWordsByPrefixSuffixSize(
						given: "",
						prefix,suffix,
						size: sizes.ToArray(), take: 100);

					// Results are appended, so repeated searches add to the earlier ones.
					words.ForEach(x => LikeWordList.Add(x));
				} else
				{
					var words = await _manager.SearchWordsByPrefixSuffixSizeRhyme(word, prefix, suffix, sizes.ToArray(), take: 100);
					
					words.ForEach(x => LikeWordList.Add(x));
				}

				lstWords.ItemsSource = LikeWordList;
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			var btn = (sender as Button);
			// If the button content is not a string, SelectedWord becomes null.
			SelectedWord = btn.Content as string;
			Close();
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			txtWordSize.Text = _manager.GetAksharCount(InputWord).ToString();
			txtWord.Text = InputWord;
			txtSize.Text = txtWordSize.Text;
		}

		private void DeepWord_Click(object sender, RoutedEventArgs e)
		{
			var btn = (sender as Button);
			SelectedWord = btn.Content as string;
			Close();
		}
	}
}
