<%@ Control Language="C#" ClassName="Precompiled.setup_exceptiondisplayhandler_ascx" Inherits="ASP.setup_exceptiondisplayhandler_ascx" %>
