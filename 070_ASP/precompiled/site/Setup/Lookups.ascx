<%@ Control Language="C#" ClassName="Precompiled.setup_lookups_ascx" Inherits="ASP.setup_lookups_ascx" %>
