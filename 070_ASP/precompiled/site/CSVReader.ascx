<%@ Control Language="C#" ClassName="Precompiled.csvreader_ascx" Inherits="ASP.csvreader_ascx" %>
