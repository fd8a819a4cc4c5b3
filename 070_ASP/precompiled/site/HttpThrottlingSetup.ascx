<%@ Control Language="C#" ClassName="Precompiled.httpthrottlingsetup_ascx" Inherits="ASP.httpthrottlingsetup_ascx" %>
