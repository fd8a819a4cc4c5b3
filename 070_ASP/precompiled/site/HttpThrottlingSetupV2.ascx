<%@ Control Language="C#" ClassName="Precompiled.httpthrottlingsetupv2_ascx" Inherits="ASP.httpthrottlingsetupv2_ascx" %>
