<%@ Control Language="C#" ClassName="Precompiled.descriptioncontrol_ascx" Inherits="ASP.descriptioncontrol_ascx" %>
