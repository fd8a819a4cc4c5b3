<%@ Control Language="C#" ClassName="Precompiled.setup_lookuptablesecurity_ascx" Inherits="ASP.setup_lookuptablesecurity_ascx" %>
