<%@ Control Language="C#" ClassName="Precompiled.systemconnectionselector_ascx" Inherits="ASP.systemconnectionselector_ascx" %>
