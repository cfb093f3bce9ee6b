/*
 * Loads every member from a repository and groups them by the upper-cased first letter of their
 * name, for a grouped list view. Initialize awaits the repository's member list into AllMembers,
 * then builds GroupedMembers from it; the order matters because the grouping reads AllMembers.
 * Each property setter raises a change notification so bound views refresh when the data arrives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UserGroupAttendanceClientLib;
using System.Collections.ObjectModel;

namespace UserGroupAttendanceClient
{
    public class MembershipViewModel : BaseViewModel
    {
        IMemberRepository _memberRepository;
        private ObservableCollection<Member> _allMembers;
        private List<GroupInfoList<Object>> _groupedMembers;

        public MembershipViewModel(IMemberRepository repo)
        {
            _memberRepository = repo;
        }

        public List<GroupInfoList<Object>> GroupedMembers
        {
            get
            {
                return _groupedMembers;
            }

            set
            {
                _groupedMembers = value;
                RaisePropertyChanged("GroupedMembers");
            }
        }


        public ObservableCollection<Member> AllMembers
        {
            get
            {

                return _allMembers;

            }

            set
            {
                _allMembers = value;
                RaisePropertyChanged("AllMembers");

            }

        }

        /// <summary>
        /// Being async void, callers cannot await it; both properties are filled later, and their
        /// change notifications signal when.
        /// </summary>
        public async void Initialize()
        {
            AllMembers = await _memberRepository.GetAllMembers();
            GroupedMembers = GetGroupsByLetter();
        }


        private List<GroupInfoList<Object>> GetGroupsByLetter()
        {
            var groupedMembers = new List<GroupInfoList<Object>>();

            // Sorting by Name before grouping keeps members alphabetical inside each group and
            // makes groups appear in letter order, e.g. "bob", "Alice", "ann" gives group "A"
            // (Alice, ann) then "B" (bob).
            var SortedByGroup = from member in AllMembers
                                orderby member.Name
                                group member by member.Name[0].ToString().ToUpper() into groupBy
                                select new { GroupName = groupBy.Key, Items = groupBy };

            foreach (var section in SortedByGroup)
            {
                // Each group is keyed by its letter and holds the members as plain objects.
                GroupInfoList<Object> group = new GroupInfoList<object>();

                group.Key = section.GroupName;
                
                foreach (Member item in section.Items)
                    group.Add(item);
                
                groupedMembers.Add(group);
            }

            return groupedMembers;
        }

    }
}
