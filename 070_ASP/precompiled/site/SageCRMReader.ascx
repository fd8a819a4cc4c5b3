<%@ Control Language="C#" ClassName="Precompiled.sagecrmreader_ascx" Inherits="ASP.sagecrmreader_ascx" %>
