<%@ Control Language="C#" ClassName="Precompiled.setup_emailservers_ascx" Inherits="ASP.setup_emailservers_ascx" %>
