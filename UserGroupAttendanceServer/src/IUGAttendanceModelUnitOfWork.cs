using System.Linq;
using Telerik.OpenAccess;

namespace UserGroupAttendanceServer
{
    /// <summary>
    /// The unit of work of UGAttendanceModel, with its members and meetings.
    /// </summary>
    public interface IUGAttendanceModelUnitOfWork : IUnitOfWork
    {
        IQueryable<Member> Members { get; }
        IQueryable<Meeting> Meetings { get; }
    }
}
