<%@ Control Language="C#" ClassName="Precompiled.destructiverevisionsave_ascx" Inherits="ASP.destructiverevisionsave_ascx" %>
