<%@ Control Language="C#" ClassName="Precompiled.systemconnectortransform_ascx" Inherits="ASP.systemconnectortransform_ascx" %>
