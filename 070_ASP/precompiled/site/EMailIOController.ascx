<%@ Control Language="C#" ClassName="Precompiled.emailiocontroller_ascx" Inherits="ASP.emailiocontroller_ascx" %>
