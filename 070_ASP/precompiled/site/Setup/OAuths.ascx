<%@ Control Language="C#" ClassName="Precompiled.setup_oauths_ascx" Inherits="ASP.setup_oauths_ascx" %>
