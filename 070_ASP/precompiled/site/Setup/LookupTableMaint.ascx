<%@ Control Language="C#" ClassName="Precompiled.setup_lookuptablemaint_ascx" Inherits="ASP.setup_lookuptablemaint_ascx" %>
