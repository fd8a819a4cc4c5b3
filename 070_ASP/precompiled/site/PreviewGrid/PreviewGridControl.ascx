<%@ Control Language="C#" ClassName="Precompiled.previewgrid_previewgridcontrol_ascx" Inherits="ASP.previewgrid_previewgridcontrol_ascx" %>
