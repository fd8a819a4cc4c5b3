<%@ Control Language="C#" ClassName="Precompiled.workflow_routesecuritymaintenance_ascx" Inherits="ASP.workflow_routesecuritymaintenance_ascx" %>
