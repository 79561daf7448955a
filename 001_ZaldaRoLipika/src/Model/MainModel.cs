/*
 * View model for the main window. It holds the current word, text, position, status and login
 * details, four lists of LikeWord entries and a FlowDocument, and raises PropertyChanged so bound
 * controls refresh. Each property setter stores a value and notifies only when it differs from the
 * stored one; strings compare by value, while the lists and the document compare by reference.
 * WriteLine and Write extend the text field, and AddLine adds paragraphs to the document and
 * notifies for it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Documents;
using XZen.Blogger.Models;

namespace ZaldaRo.Lipika.Model
{
    public class MainModel : INotifyPropertyChanged
    {
        private string word;
        private string text;
        private string position;
        private string status;
        private string userName;
        private string mobile;
        private string selectedSuggestion;
        private string selectedNextWord;
        private string selectedPreviousWord;
        private string selectedRhyme;
        /// <summary>
        /// Created once with the model; AddLine changes this same instance.
        /// </summary>
        FlowDocument document = new ();
        /// <summary>
        /// ObservableCollection tells bound lists about item adds and removes by itself; the
        /// property setters only matter when a whole list is replaced.
        /// </summary>
        IList<LikeWord> suggestions = new ObservableCollection<LikeWord>();
        IList<LikeWord> nexts = new ObservableCollection<LikeWord>();
        IList<LikeWord> previous = new ObservableCollection<LikeWord>();
        IList<LikeWord> rhymers = new ObservableCollection<LikeWord>();
        bool loading = false;
        bool loggedIn = false;

        public MainModel()
        {
        }

        public void Init()
        {
              
        }

        /// <summary>
        /// Changes the backing field, not the Text property, so no PropertyChanged is raised here.
        /// With text still null, WriteLine("a") gives Environment.NewLine followed by a, because
        /// concatenating null adds nothing.
        /// </summary>
        public string WriteLine(string line)
        {
            text = text + Environment.NewLine + line;
            return text;
        }
        /// <summary>
        /// Works like WriteLine but adds no line break, and it also raises no notification.
        /// </summary>
        public string Write(string line)
        {
            text = text  + line;
            return text;            
        }
        #region Properties
        public string UserName { 
            get => userName; 
            set                
            {
                // String inequality compares contents, so assigning an equal string raises no
                // event.
                if (userName != value)
                {
                    userName = value;
                    OnPropertyChanged("UserName");
                }
            } }

        public bool Loading { get => loading; set 
            {
                if (loading != value)
                {
                    loading = value;
                    OnPropertyChanged("Loading");
                }
            } }
        public bool IsLoggedIn { get => loggedIn; set
            {
                if (loggedIn != value)
                {
                    loggedIn = value;
                    OnPropertyChanged("IsLoggedIn");
                }
            } }
        public string Mobile { get => mobile; set
            {
                if (mobile != value)
                {
                    mobile = value;
                    OnPropertyChanged("Mobile");
                }
            } }

       
        public string Word
        {
            get => word;
            set
            {
                if (word != value)
                {
                    word = value;
                    OnPropertyChanged("Word");
                }
            }
        }
        public string Text
        {
            get => text;
            set
            {
                if (text != value)
                {
                    text = value;
                    OnPropertyChanged("Text");
                }
            }
        }
        public string Position
        {
            get => position;
            set
            {
                if (position != value)
                {
                    position = value;
                    OnPropertyChanged("Position");
                }
            }
        }
        public string Status
        {
            get => status;
            set
            {
                if (status != value)
                {
                    status = value;
                    OnPropertyChanged("Status");
                }
            }
        }
        /// <summary>
        /// Comparison is by reference: assigning the same collection instance again raises nothing,
        /// even if its items changed.
        /// </summary>
        public IList<LikeWord> Suggestions
        {
            get => suggestions;
            set
            {
                if (suggestions != value)
                {
                    suggestions = value;
                    OnPropertyChanged("Suggestions");
                }
            }
        }
        public IList<LikeWord> NextWords
        {
            get => nexts;
            set
            {
                if (nexts != value)
                {
                    nexts = value;
                    OnPropertyChanged("NextWords");
                }
            }
        }

        public IList<LikeWord> PreviousWords
        {
            get => previous;
            set
            {
                if (previous != value)
                {
                    previous = value;
                    OnPropertyChanged("PreviousWords");
                }
            }
        }


        public IList<LikeWord> Rhymers
        {
            get => rhymers;
            set
            {
                if (rhymers != value)
                {
                    rhymers = value;
                    OnPropertyChanged("Rhymers");
                }
            }
        }

        /// <summary>
        /// Assigning a different FlowDocument raises Document; edits to the existing one do not,
        /// which is why AddLine notifies by itself.
        /// </summary>
        public FlowDocument Document
        {
            get => document;
            set
            {
                if (document != value)
                {
                    document = value;
                    OnPropertyChanged("Document");
                }
            }
        }

        public string SelectedSuggestion
        {
            get => selectedSuggestion;
            set
            {
                if (selectedSuggestion != value)
                {
                    selectedSuggestion = value;
                    OnPropertyChanged("SelectedSuggestion");
                }
            }
        }
        public string SelectedNextWord
        {
            get => selectedNextWord;
            set
            {
                if (selectedNextWord != value)
                {
                    selectedNextWord = value;
                    OnPropertyChanged("SelectedNextWord");
                }
            }
        }
        public string SelectedPreviousWord
        {
            get => selectedPreviousWord;
            set
            {
                if (selectedPreviousWord != value)
                {
                    selectedPreviousWord = value;
                    OnPropertyChanged("SelectedPreviousWord");
                }
            }
        }
        public string SelectedRhyme
        {
            get => selectedRhyme;
            set
            {
                if (selectedRhyme != value)
                {
                    selectedRhyme = value;
                    OnPropertyChanged("SelectedRhyme");
                }
            }
        }

        #endregion
        #region Methods
        /// <summary>
        /// Adding a block changes the document in place, so the setter's reference check would
        /// never fire. Document is raised directly so bindings learn of the change.
        /// </summary>
        public void AddLine(string line)
        {
            document.Blocks.Add(new Paragraph(new Run(line)));
            OnPropertyChanged("Document");

        }


        #endregion
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null-conditional call does nothing when there are no subscribers. Names are passed
        /// as literals and must match the property names exactly, or bound controls ignore the
        /// event.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion




    }
}
