/*
 * Backs one meeting's summary by loading its registered members, running member searches and
 * registering chosen members for the meeting. RegisterMember reads and appends to the
 * Registrations collection that Initialize loads, so Initialize must finish first.
 * Meeting.MeetingId keys both the load and the register calls.
 */
namespace UserGroupAttendanceClient
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using UserGroupAttendanceClientLib;

    public class MeetingSummaryViewModel : BaseViewModel
    {
        private Meeting _meeting;
        public Meeting Meeting
        {
            get { return _meeting; }
            set
            {
                _meeting = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<Member> _registrations;
        public ObservableCollection<Member> Registrations
        {
            get { return _registrations; }
            set
            {
                _registrations = value;
                RaisePropertyChanged();
            }
        }

        private ObservableCollection<Member> _searchResults;
        public ObservableCollection<Member> SearchResults
        {
            get { return _searchResults; }
            set
            {
                _searchResults = value;
                RaisePropertyChanged();
            }
        }

        private IMemberRepository _memberRepo;
        private IMeetingRepository _meetingRepo;

        public MeetingSummaryViewModel(Meeting meeting, IMemberRepository memberRepository, IMeetingRepository meetingRepository)
        {
            Meeting = meeting;
            _memberRepo = memberRepository;
            _meetingRepo = meetingRepository;
        }

        public async void Initialize()
        {
            Registrations = await _memberRepo.GetMembersByMeetingId(Meeting.MeetingId);
        }

        /// <summary>
        /// A null or empty token leaves SearchResults as it was. A token of only spaces passes the
        /// check, is trimmed and is then searched as an empty string.
        /// </summary>
        public async void DoSearch(string token)
        {
            if (!string.IsNullOrEmpty(token))
            {
                token = token.Trim();
                SearchResults = await _memberRepo.GetMembersBySearch(token);
            }
        }

        /// <summary>
        /// A null list does nothing. A member whose MemberId is already in Registrations is
        /// skipped, and registered members are appended as the loop runs. Example: Registrations
        /// holds A and the list is A, B, B, so only B is registered, once.
        /// </summary>
        public async void RegisterMember(List<Member> membersToRegister)
        {
            if (membersToRegister != null)
            {
                foreach (Member member in membersToRegister)
                {
                    if (Registrations.Count(x => x.MemberId.Equals(member.MemberId)) == 0)
                    {
                        // The awaited repository call comes before the local add, so a member
                        // appears in Registrations only after its registration returns.
                        await _meetingRepo.RegisterAttendee(Meeting.MeetingId, member.MemberId);
                        Registrations.Add(member);
                    }
                }
            }
        }
    }
}
