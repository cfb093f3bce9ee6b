using System.Collections.Generic;

namespace UserGroupAttendanceClient
{
    /// <summary>
    /// One group of a grouped list: its items, and the Key shown as its header.
    /// </summary>
    public class GroupInfoList<T> : List<T>
    {
        public object Key { get; set; }
    }
}
