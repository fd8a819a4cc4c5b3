<%@ Control Language="C#" ClassName="Precompiled.setup_fileevents_ascx" Inherits="ASP.setup_fileevents_ascx" %>
