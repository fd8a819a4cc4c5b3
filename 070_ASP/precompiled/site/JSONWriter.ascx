<%@ Control Language="C#" ClassName="Precompiled.jsonwriter_ascx" Inherits="ASP.jsonwriter_ascx" %>
