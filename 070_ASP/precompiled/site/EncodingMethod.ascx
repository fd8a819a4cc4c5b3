<%@ Control Language="C#" ClassName="Precompiled.encodingmethod_ascx" Inherits="ASP.encodingmethod_ascx" %>
