/*
 * Maps URLs of the form api/{controller}/{id} to controllers; id is optional, so api/meetings also
 * matches.
 */
using System.Web.Http;

namespace UserGroupAttendanceServer
{
    public static class WebApiConfig
    {
        public static void Register(HttpConfiguration config)
        {
            config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{id}", new { id = RouteParameter.Optional });
        }
    }
}
