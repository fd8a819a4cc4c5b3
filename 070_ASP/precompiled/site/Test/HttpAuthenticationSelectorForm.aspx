<%@ Page Language="C#" ClassName="Precompiled.test_httpauthenticationselectorform_aspx" Inherits="ASP.test_httpauthenticationselectorform_aspx" %>
