<%@ Control Language="C#" ClassName="Precompiled.setup_counters_ascx" Inherits="ASP.setup_counters_ascx" %>
