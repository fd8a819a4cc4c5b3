<%@ Control Language="C#" ClassName="Precompiled.translatetransform_ascx" Inherits="ASP.translatetransform_ascx" %>
