<%@ Control Language="C#" ClassName="Precompiled.setup_connectorlicensing_ascx" Inherits="ASP.setup_connectorlicensing_ascx" %>
