<%@ Control Language="C#" ClassName="Precompiled.dynamicui_dynamicuictlsetup_ascx" Inherits="ASP.dynamicui_dynamicuictlsetup_ascx" %>
