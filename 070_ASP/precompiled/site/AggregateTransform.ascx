<%@ Control Language="C#" ClassName="Precompiled.aggregatetransform_ascx" Inherits="ASP.aggregatetransform_ascx" %>
