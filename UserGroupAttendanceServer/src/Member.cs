/*
 * Holds a member's id, name, contact details, picture bytes and the meetings linked to that
 * member.
 */
using System.Collections.Generic;
using System.Web;

namespace UserGroupAttendanceServer
{
    public class Member
    {
        public virtual long MemberId { get; set; }
        public virtual string Name { get; set; }
        public virtual string EmailAddress { get; set; }
        public virtual string TwitterHandle { get; set; }
        public virtual byte[] Picture { get; set; }
        /// <summary>
        /// Has no setter: it returns a list created with each instance, so callers change the
        /// meetings by editing that list.
        /// </summary>
        public virtual IList<Meeting> Meetings { get { return _meetings; } }
        private IList<Meeting> _meetings = new List<Meeting>();
    }
}
