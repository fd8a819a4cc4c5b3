<%@ Control Language="C#" ClassName="Precompiled.editablelistbox_ascx" Inherits="ASP.editablelistbox_ascx" %>
