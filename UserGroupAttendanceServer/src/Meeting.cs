/*
 * Holds one meeting's date, speaker and session details, with a list of members that JSON output
 * leaves out.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace UserGroupAttendanceServer
{
    public class Meeting
    {
        public virtual long MeetingId { get; set; }
        public virtual DateTime? MeetingDate { get; set; }
        public virtual string Speaker { get; set; }
        public virtual string SessionTitle { get; set; }
        public virtual string SessionAbstract { get; set; }
        [Newtonsoft.Json.JsonIgnore]
        public virtual IList<Member> Members { get { return _members; } }

        /// <summary>
        /// Set when the object is created and never reassigned here, so Members is never null.
        /// </summary>
        private IList<Member> _members = new List<Member>();
    }
}
