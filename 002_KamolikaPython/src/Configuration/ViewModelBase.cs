/*
 * Gives derived classes INotifyPropertyChanged support. Subclasses pass the property name, and
 * nothing is raised when no handler is attached.
 */
using System.ComponentModel;

namespace Kamolika.Python.Configuration
{
    public class ViewModelBase : INotifyPropertyChanged
    {

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propname)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propname));
            }
        }
    }
}
