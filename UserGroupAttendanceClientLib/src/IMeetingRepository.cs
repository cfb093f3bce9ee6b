/*
 * Declares async meeting access: loading all meetings and recording that a member attended a given
 * meeting.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace UserGroupAttendanceClientLib
{
    public interface IMeetingRepository
    {
        Task<ObservableCollection<Meeting>> GetAllMeetings();
        Task RegisterAttendee(decimal meetingId, decimal memberId);
    }
}
