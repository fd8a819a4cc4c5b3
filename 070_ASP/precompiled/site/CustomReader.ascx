<%@ Control Language="C#" ClassName="Precompiled.customreader_ascx" Inherits="ASP.customreader_ascx" %>
