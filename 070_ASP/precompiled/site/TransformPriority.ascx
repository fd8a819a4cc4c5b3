<%@ Control Language="C#" ClassName="Precompiled.transformpriority_ascx" Inherits="ASP.transformpriority_ascx" %>
