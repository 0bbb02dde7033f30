/*
 * Base class for view models that lets them tell WPF bindings which named property changed.
 */
using System.ComponentModel;

namespace VDAAssistant.UI.ViewModels
{
    public class BaseViewModel:INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so raising is skipped instead of throwing.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
