<%@ Control Language="C#" ClassName="Precompiled.generatetransform_ascx" Inherits="ASP.generatetransform_ascx" %>
