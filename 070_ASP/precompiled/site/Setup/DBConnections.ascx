<%@ Control Language="C#" ClassName="Precompiled.setup_dbconnections_ascx" Inherits="ASP.setup_dbconnections_ascx" %>
