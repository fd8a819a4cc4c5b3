<%@ Control Language="C#" ClassName="Precompiled.httppagingsetup_ascx" Inherits="ASP.httppagingsetup_ascx" %>
