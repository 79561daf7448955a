/*
 * Holds three bindable lists of ranked words (suggestive, next and previous) plus the one word
 * currently selected. Replacing a list or the selection raises PropertyChanged, while additions
 * and removals inside a list are reported by the ObservableCollection itself. Select moves the
 * selection within a given list and keeps the words' IsSelected flags in step.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace ZaldaRo.Lipika.Models
{
    public class SelectedWordList : INotifyPropertyChanged
    {
        private ObservableCollection<RankedWord> suggestiveWords = new ObservableCollection<RankedWord>();
        private ObservableCollection<RankedWord> nextWords = new ObservableCollection<RankedWord>();
        private ObservableCollection<RankedWord> previousWords = new ObservableCollection<RankedWord>();

        private RankedWord selectedWord;
        public RankedWord SelectedWord
        {
            get { return selectedWord; }
            set
            {
                if (selectedWord != value)
                {
                    selectedWord = value;
                    OnPropertyChanged("SelectedWord");
                }
            }
        }
        /// <summary>
        /// Notifies only when a different collection instance is assigned, not when the current one
        /// is modified.
        /// </summary>
        public ObservableCollection<RankedWord> NextWords { get => nextWords; set {
                if (nextWords!=value) {
                    nextWords = value;
                    OnPropertyChanged("NextWords");
                }
            } }
        public ObservableCollection<RankedWord> PreviousWords
        {
            get => previousWords; set
            {
                if (previousWords != value)
                {
                    previousWords = value;
                    OnPropertyChanged("PreviousWords");
                }
            }
        }
        public ObservableCollection<RankedWord> SuggestiveWords
        {
            get => suggestiveWords; set
            {
                if (suggestiveWords != value)
                {
                    suggestiveWords = value;
                    OnPropertyChanged("SuggestiveWords");
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An out-of-range index, e.g. 3 in a three-item list, returns null and leaves SelectedWord
        /// and all flags untouched. Otherwise every word in the given list is cleared first, so
        /// exactly one word in that list ends up flagged; words in the other two lists keep their
        /// flags.
        /// </summary>
        public RankedWord Select(ObservableCollection<RankedWord> list, int index)
        {
            if (index >= 0 && index < list.Count)
            {
                foreach (var w in list)
                {
                    w.IsSelected = false;
                }
                this.SelectedWord = list[index];
                this.SelectedWord.IsSelected = true;
                return this.SelectedWord;
            }
            return null;
        }
    }
}
