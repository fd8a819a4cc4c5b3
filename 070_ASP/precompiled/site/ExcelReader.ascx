<%@ Control Language="C#" ClassName="Precompiled.excelreader_ascx" Inherits="ASP.excelreader_ascx" %>
