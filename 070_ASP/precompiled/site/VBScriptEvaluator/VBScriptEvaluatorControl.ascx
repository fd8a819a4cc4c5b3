<%@ Control Language="C#" ClassName="Precompiled.vbscriptevaluator_vbscriptevaluatorcontrol_ascx" Inherits="ASP.vbscriptevaluator_vbscriptevaluatorcontrol_ascx" %>
