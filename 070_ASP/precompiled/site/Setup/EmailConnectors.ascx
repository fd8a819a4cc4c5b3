<%@ Control Language="C#" ClassName="Precompiled.setup_emailconnectors_ascx" Inherits="ASP.setup_emailconnectors_ascx" %>
