/*
 * Holds one meeting's id, date, speaker and session details as a bindable entity. Each setter
 * stores the value and then raises PropertyChanged with the property's name, so views bound to a
 * Meeting refresh. The notification is raised on every assignment, even when the value is
 * unchanged.
 */
namespace UserGroupAttendanceClientLib
{
    public class Meeting : BaseEntity
    {
        /// <summary>
        /// Decimal, matching the decimal meeting id that RegisterAttendee sends to the registration
        /// API.
        /// </summary>
        private decimal _meetingId;

        public decimal MeetingId
        {
            get { return _meetingId; }
            set
            {
                _meetingId = value;
                // This string must match the property name exactly, or bound views will not
                // refresh.
                RaisePropertyChanged("MeetingId");
            }
        }

        private System.DateTime _meetingDate;

        public System.DateTime MeetingDate
        {
            get { return _meetingDate; }
            set
            {
                _meetingDate = value;
                RaisePropertyChanged("MeetingDate");
            }
        }

        private string _speaker;

        public string Speaker
        {
            get { return _speaker; }
            set
            {
                _speaker = value;
                RaisePropertyChanged("Speaker");
            }
        }

        private string _sessionTitle;

        public string SessionTitle
        {
            get { return _sessionTitle; }
            set
            {
                _sessionTitle = value;
                RaisePropertyChanged("SessionTitle");
            }

        }
        private string _sessionAbstract;

        public string SessionAbstract
        {
            get { return _sessionAbstract; }
            set
            {
                _sessionAbstract = value;
                RaisePropertyChanged("SessionAbstract");
            }

        }
    }
}
