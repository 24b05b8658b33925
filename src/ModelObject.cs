/*
 * Base for bindable models: RaisePropertyChanged tells subscribers that the named property
 * changed, and does nothing when none are attached.
 */
using System.ComponentModel;

namespace OtogarSistemiMobil
{
    public class ModelObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }
    }
}
