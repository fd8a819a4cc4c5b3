<%@ Control Language="C#" ClassName="Precompiled.customreaderoptions_ascx" Inherits="ASP.customreaderoptions_ascx" %>
