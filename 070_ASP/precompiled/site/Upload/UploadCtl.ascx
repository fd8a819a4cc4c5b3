<%@ Control Language="C#" ClassName="Precompiled.upload_uploadctl_ascx" Inherits="ASP.upload_uploadctl_ascx" %>
