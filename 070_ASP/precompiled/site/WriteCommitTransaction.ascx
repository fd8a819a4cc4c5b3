<%@ Control Language="C#" ClassName="Precompiled.writecommittransaction_ascx" Inherits="ASP.writecommittransaction_ascx" %>
