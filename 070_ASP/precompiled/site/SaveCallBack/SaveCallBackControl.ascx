<%@ Control Language="C#" ClassName="Precompiled.savecallback_savecallbackcontrol_ascx" Inherits="ASP.savecallback_savecallbackcontrol_ascx" %>
