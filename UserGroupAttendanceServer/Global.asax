<%@ Application Inherits="UserGroupAttendanceServer.WebApiApplication" Language="C#" %>
