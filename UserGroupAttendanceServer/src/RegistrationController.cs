/*
 * Records a member's attendance at a meeting. It loads the meeting and the member by key in one
 * unit of work, links them through the meeting's member collection, and saves that change.
 */
using System.Web.Http;
using Telerik.OpenAccess;

namespace UserGroupAttendanceServer
{
    public class RegistrationController : ApiController
    {
        /// <summary>
        /// Adds the member to the meeting; 404 when either is unknown.
        /// </summary>
        public IHttpActionResult Post(Registration registration)
        {
            using (IUGAttendanceModelUnitOfWork model = new UGAttendanceModel())
            {
                // Each key is built from the entity type's full name and the posted id.
                var meeting = model.GetObjectByKey<Meeting>(new ObjectKey(typeof(Meeting).FullName, registration.MeetingId));
                var member = model.GetObjectByKey<Member>(new ObjectKey(typeof(Member).FullName, registration.MemberId));
                // Returning here, before any change, means an unknown id leaves the database
                // unchanged.
                if (meeting == null || member == null)
                {
                    return NotFound();
                }
                meeting.Members.Add(member);
                // SaveChanges is reached only when both records were found, so the new link is the
                // only change stored.
                model.SaveChanges();
                return Ok();
            }
        }
    }
}
