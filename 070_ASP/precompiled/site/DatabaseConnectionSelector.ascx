<%@ Control Language="C#" ClassName="Precompiled.databaseconnectionselector_ascx" Inherits="ASP.databaseconnectionselector_ascx" %>
