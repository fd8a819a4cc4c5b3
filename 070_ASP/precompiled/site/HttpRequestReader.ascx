<%@ Control Language="C#" ClassName="Precompiled.httprequestreader_ascx" Inherits="ASP.httprequestreader_ascx" %>
