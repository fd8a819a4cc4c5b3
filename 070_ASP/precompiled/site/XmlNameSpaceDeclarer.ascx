<%@ Control Language="C#" ClassName="Precompiled.xmlnamespacedeclarer_ascx" Inherits="ASP.xmlnamespacedeclarer_ascx" %>
