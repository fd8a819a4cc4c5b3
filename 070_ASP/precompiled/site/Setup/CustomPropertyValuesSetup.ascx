<%@ Control Language="C#" ClassName="Precompiled.setup_custompropertyvaluessetup_ascx" Inherits="ASP.setup_custompropertyvaluessetup_ascx" %>
