/*
 * Holds one candidate word with its rank, size, creation time and selection flag, and raises
 * PropertyChanged whenever a property actually changes so bound views refresh. The constructor
 * stamps the creation time, derives the ID from it, and starts at rank 1 with the size equal to
 * the word's character count. ForeColor is computed from Rank, which is why a rank change also
 * reports ForeColor as changed.
 */
using ZaldaRo.Lipika.Controller;
using ZaldaRo.WindowsKeyMapper.Controller;
using ZaldaRo.WindowsKeyMapper.Models.UI;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Media;

namespace ZaldaRo.Lipika.Models
{
    public class RankedWord : IRankedWord, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing values are private auto-properties; the public properties below compare before
        /// assigning, so setting an unchanged value raises no notification.
        /// </summary>
        private long _ID { get; set; }
        private int _Rank { get; set; }
        private int _Size { get; set; }
        private string _Word { get; set; }
        private DateTime _On { get; set; }
        private bool _IsSelected { get; set; } = false;

        public bool IsSelected
        {
            get => _IsSelected;
            set
            {
                if (!_IsSelected.Equals(value))
                {
                    _IsSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }
        public long ID
        {
            get => _ID;
            set
            {
                if (!_ID.Equals(value))
                {
                    _ID = value;
                    OnPropertyChanged("ID");

                }
            }
        }

        public string Word
        {
            get
            {
                return _Word;
            }
            set
            {
                if (_Word != value)
                {
                    _Word = value;
                    OnPropertyChanged("Word");
                }
            }
        }

        public int Size
        {
            get
            {
                return _Size;
            }
            set
            {
                if (!_Size.Equals(value))
                {
                    _Size = value;
                    OnPropertyChanged("Size");
                }
            }
        }

        public int Rank
        {
            get
            {
                return _Rank;
            }
            set
            {
                if (!_Rank.Equals(value))
                {
                    _Rank = value;
                    OnPropertyChanged("Rank");
                    // ForeColor has no stored value, so bindings learn of the new colour only
                    // through this extra notification.
                    OnPropertyChanged("ForeColor");
                }
            }
        }

        public DateTime On
        {
            get => _On;
            set
            {
                if (_On != value)
                {
                    _On = value;
                    OnPropertyChanged("On");
                }
            }
        }

        /// <summary>
        /// No handler can be subscribed yet, so these assignments raise nothing; a null word throws
        /// when Length is read.
        /// </summary>
        public RankedWord(string word)
        {
            this.Word = word;
            this.On = DateTime.Now;
            // The ID is the creation time expressed in ticks.
            this.ID = On.Ticks;
            this.Rank = 1;
            // Size starts as the UTF-16 length of the word; SetSyllableCount can later replace it
            // with a syllable count.
            this.Size = this.Word.Length;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propname)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propname));
            }
        }

        /// <summary>
        /// Returns the same instance so a rank can be set inline, e.g. new
        /// RankedWord(w).SetRank(3).
        /// </summary>
        public RankedWord SetRank(int rank)
        {
            this.Rank = rank;
            return this;
        }

        public void SetSyllableCount(int count)
        {
            this.Size = count;
        }

        public Brush ForeColor
        {
            get
            {
                // Example: rank 7 gives DarkViolet, while rank 21 or any negative rank falls to
                // the default and gives Black.
                switch (Rank)
                {
                    case 0:
                    case 1:
                        {
                            return Brushes.Red;
                        }
                    case 2:
                        {
                            return Brushes.Green;
                        }
                    case 3:
                        {
                            return Brushes.Blue;
                        }
                    case 4:
                        {
                            return Brushes.Magenta;
                        }
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                        {
                            return Brushes.DarkViolet;
                        }
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                    case 15:
                        {
                            return Brushes.DarkCyan;
                        }
                    case 16:
                    case 17:
                    case 18:
                    case 19:
                    case 20:
                        {
                            return Brushes.DeepPink;
                        }
                    default:
                        {
                            return Brushes.Black;
                        }
                }
            }
            // Assignments are ignored, so the colour always follows Rank.
            set
            {
                //do nothing
            }
        }
    }
}
