/*
 * Base for data classes that raise property-change notifications when a subclass reports a changed
 * property name.
 */
using System.ComponentModel;

namespace Common
{
    public abstract class SampleDataCommon : INotifyPropertyChanged
    {
        public virtual event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName) {
            // The event is null when nothing has subscribed, so raising it unchecked would throw.
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
