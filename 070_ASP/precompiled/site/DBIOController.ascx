<%@ Control Language="C#" ClassName="Precompiled.dbiocontroller_ascx" Inherits="ASP.dbiocontroller_ascx" %>
