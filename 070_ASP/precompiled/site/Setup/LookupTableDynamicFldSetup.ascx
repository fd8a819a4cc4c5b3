<%@ Control Language="C#" ClassName="Precompiled.setup_lookuptabledynamicfldsetup_ascx" Inherits="ASP.setup_lookuptabledynamicfldsetup_ascx" %>
