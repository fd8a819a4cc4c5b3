<%@ Control Language="C#" ClassName="Precompiled.taskscript_ascx" Inherits="ASP.taskscript_ascx" %>
