<%@ Control Language="C#" ClassName="Precompiled.httpauthenticationselector_ascx" Inherits="ASP.httpauthenticationselector_ascx" %>
