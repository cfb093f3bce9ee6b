/*
 * Provides an OpenAccess data context over members and meetings, using a connection string name, a
 * backend configuration and mapping metadata read from an embedded rlinq resource. The static
 * fields supply defaults, and each constructor replaces whichever of these the caller passes. The
 * unit-of-work methods forward to the base context.
 */
using System.Linq;
using System.Web;
using Telerik.OpenAccess;
using Telerik.OpenAccess.Metadata;
using Telerik.OpenAccess.Metadata.Fluent;

namespace UserGroupAttendanceServer
{
    public class UGAttendanceModel : OpenAccessContext, IUGAttendanceModelUnitOfWork
    {
		/// <summary>
		/// These static defaults are shared by every instance built without overrides, and they
		/// initialize in textual order.
		/// </summary>
		private static string connectionStringName = @"UGAttendanceConnection";
        private static BackendConfiguration backend = GetBackendConfiguration();
        private static MetadataSource metadataSource = XmlMetadataSource.FromAssemblyResource(@"UGAttendanceModel.rlinq");

        /// <summary>
        /// Uses all three static defaults.
        /// </summary>
        public UGAttendanceModel()
        : 
            base(connectionStringName, backend, metadataSource)
        {
        }

        public UGAttendanceModel(string connection) 
        : 
            base(connection, backend, metadataSource)
        {
        }

        public UGAttendanceModel(BackendConfiguration backendConfiguration)
        : 
            base(connectionStringName, backendConfiguration, metadataSource)
        {
        }

        /// <summary>
        /// The metadataSource parameter hides the static field of the same name, so the caller's
        /// metadata is used together with the default backend.
        /// </summary>
        public UGAttendanceModel(string connection, MetadataSource metadataSource)
        : 
            base(connection, backend, metadataSource)
        {
        }

        public UGAttendanceModel(string connection, BackendConfiguration backendConfiguration, MetadataSource metadataSource)
        : 
            base(connection, backendConfiguration, metadataSource)
        {
        }

        /// <summary>
        /// Each read returns a query over all stored members.
        /// </summary>
        public IQueryable<Member> Members
        {
            get
            {
                return GetAll<Member>();
            }
        }

        public IQueryable<Meeting> Meetings
        {
            get
            {
                return GetAll<Meeting>();
            }
        }

        /// <summary>
        /// Each call builds a new configuration that targets SQL Server through the
        /// System.Data.SqlClient provider.
        /// </summary>
        public static BackendConfiguration GetBackendConfiguration()
        {
            BackendConfiguration backend = new BackendConfiguration();
            backend.Backend = "MsSql";
            backend.ProviderName = "System.Data.SqlClient";
            return backend;
        }

        /// <summary>
        /// These explicit implementations can be reached only through the interface, and each one
        /// forwards unchanged to the base context.
        /// </summary>
        void IUnitOfWork.Delete(object item)
        {
            base.Delete(item);
        }

        void IUnitOfWork.SaveChanges()
        {
            base.SaveChanges();
        }

        void IUnitOfWork.ClearChanges()
        {
            base.ClearChanges();
        }

        void IUnitOfWork.Add(object item)
        {
            base.Add(item);
        }

        IQueryable<T> IUnitOfWork.GetAll<T>()
        {
            return base.GetAll<T>();
        }

        T IUnitOfWork.GetObjectByKey<T>(ObjectKey objectKey)
        {
            return base.GetObjectByKey<T>(objectKey);
        }
    }
}
