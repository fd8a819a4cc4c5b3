<%@ Page Language="C#" ClassName="Precompiled.setup_mailoauthsetup_aspx" Inherits="ASP.setup_mailoauthsetup_aspx" %>
