<%@ Control Language="C#" ClassName="Precompiled.iocontrollercoordinator_ascx" Inherits="ASP.iocontrollercoordinator_ascx" %>
