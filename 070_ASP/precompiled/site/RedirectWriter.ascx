<%@ Control Language="C#" ClassName="Precompiled.redirectwriter_ascx" Inherits="ASP.redirectwriter_ascx" %>
