<%@ Control Language="C#" ClassName="Precompiled.formurlencodedwriter_ascx" Inherits="ASP.formurlencodedwriter_ascx" %>
