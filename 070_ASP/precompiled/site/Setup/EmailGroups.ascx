<%@ Control Language="C#" ClassName="Precompiled.setup_emailgroups_ascx" Inherits="ASP.setup_emailgroups_ascx" %>
