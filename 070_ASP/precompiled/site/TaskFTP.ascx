<%@ Control Language="C#" ClassName="Precompiled.taskftp_ascx" Inherits="ASP.taskftp_ascx" %>
