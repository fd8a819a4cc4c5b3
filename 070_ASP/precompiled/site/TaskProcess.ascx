<%@ Control Language="C#" ClassName="Precompiled.taskprocess_ascx" Inherits="ASP.taskprocess_ascx" %>
