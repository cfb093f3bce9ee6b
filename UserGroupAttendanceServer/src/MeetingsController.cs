/*
 * Returns every meeting for a GET request, reading them through a unit of work that is disposed
 * afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace UserGroupAttendanceServer
{
    public class MeetingsController : ApiController
    {
        public IEnumerable<Meeting> Get()
        {
            using (IUGAttendanceModelUnitOfWork model = new UGAttendanceModel())
            {
                // ToList runs the query now, while the unit of work is still open, so the caller
                // gets a complete list.
                return model.Meetings.ToList();
            }
        }
    }
}
