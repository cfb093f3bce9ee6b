using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace UserGroupAttendanceServer
{
    public class MembersController : ApiController
    {
        public IEnumerable<Member> Get()
        {
            using (IUGAttendanceModelUnitOfWork model = new UGAttendanceModel())
            {
                return model.Members.ToList();
            }
        }

        /// <summary>
        /// Members whose name contains the term, ignoring case; an empty term gives every member.
        /// </summary>
        public IEnumerable<Member> Get(string search)
        {
            using (IUGAttendanceModelUnitOfWork model = new UGAttendanceModel())
            {
                return model.Members.Where(m => m.Name.IndexOf(search ?? "", StringComparison.OrdinalIgnoreCase) >= 0).ToList();
            }
        }

        /// <summary>
        /// Members registered for the meeting; none for an unknown meeting.
        /// </summary>
        public IEnumerable<Member> Get(long meetingId)
        {
            using (IUGAttendanceModelUnitOfWork model = new UGAttendanceModel())
            {
                return model.Meetings.Where(m => m.MeetingId == meetingId).SelectMany(m => m.Members).ToList();
            }
        }
    }
}
