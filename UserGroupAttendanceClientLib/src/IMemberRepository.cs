/*
 * Declares async member lookups that return observable collections: by free-text search, by
 * meeting id, or all members.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace UserGroupAttendanceClientLib
{
    public interface IMemberRepository
    {
        Task<ObservableCollection<Member>> GetMembersBySearch(string search);
        Task<ObservableCollection<Member>> GetMembersByMeetingId(decimal meetingId);
        Task<ObservableCollection<Member>> GetAllMembers();
    }
}
