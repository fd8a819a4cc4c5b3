<%@ Control Language="C#" ClassName="Precompiled.dbreader_ascx" Inherits="ASP.dbreader_ascx" %>
