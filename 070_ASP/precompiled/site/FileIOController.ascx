<%@ Control Language="C#" ClassName="Precompiled.fileiocontroller_ascx" Inherits="ASP.fileiocontroller_ascx" %>
