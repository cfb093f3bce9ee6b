/*
 * Links one meeting id to one member id and holds nothing else.
 */
using System.Web;

namespace UserGroupAttendanceServer
{
	public class Registration
	{
		public long MeetingId { get; set; }
		public long MemberId { get; set; }
	}
}
