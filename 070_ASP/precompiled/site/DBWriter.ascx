<%@ Control Language="C#" ClassName="Precompiled.dbwriter_ascx" Inherits="ASP.dbwriter_ascx" %>
