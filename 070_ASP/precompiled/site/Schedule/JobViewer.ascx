<%@ Control Language="C#" ClassName="Precompiled.schedule_jobviewer_ascx" Inherits="ASP.schedule_jobviewer_ascx" %>
