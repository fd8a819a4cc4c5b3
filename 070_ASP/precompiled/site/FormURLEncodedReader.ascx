<%@ Control Language="C#" ClassName="Precompiled.formurlencodedreader_ascx" Inherits="ASP.formurlencodedreader_ascx" %>
