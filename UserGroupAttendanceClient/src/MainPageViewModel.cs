/*
 * Holds the meeting list for the main page: after construction, Initialize must be called to fill
 * Meetings from the injected repository through GetAllMeetings.
 */
namespace UserGroupAttendanceClient
{
    using System.Collections.ObjectModel;
    using UserGroupAttendanceClientLib;

    public class MainPageViewModel : BaseViewModel
    {
        private readonly IMeetingRepository _repo;

        public MainPageViewModel(IMeetingRepository repository)
        {
            this._repo = repository;
        }

        private ObservableCollection<Meeting> _meetings;
        public ObservableCollection<Meeting> Meetings
        {
            get { return _meetings; }
            set
            {
                _meetings = value;
                RaisePropertyChanged();
            }
        }
        
        public async void Initialize()
        {
            // Meetings stays null until the awaited call returns, and because the method is async
            // void, callers cannot wait for it to finish.
            Meetings = await _repo.GetAllMeetings();
        }
    }
}
