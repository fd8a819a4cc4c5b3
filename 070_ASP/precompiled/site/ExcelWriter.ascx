<%@ Control Language="C#" ClassName="Precompiled.excelwriter_ascx" Inherits="ASP.excelwriter_ascx" %>
