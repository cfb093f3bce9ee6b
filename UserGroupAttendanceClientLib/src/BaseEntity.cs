/*
 * Base class that lets entities tell bound views which named property a setter has changed.
 */
using System.ComponentModel;
 
 namespace UserGroupAttendanceClientLib
 {
     public class BaseEntity : INotifyPropertyChanged
     {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            // Skipped when no handler is attached.
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
     }
    
 }
