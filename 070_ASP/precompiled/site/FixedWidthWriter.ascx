<%@ Control Language="C#" ClassName="Precompiled.fixedwidthwriter_ascx" Inherits="ASP.fixedwidthwriter_ascx" %>
