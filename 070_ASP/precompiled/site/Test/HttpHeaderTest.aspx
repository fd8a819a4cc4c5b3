<%@ Page Language="C#" ClassName="Precompiled.test_httpheadertest_aspx" Inherits="ASP.test_httpheadertest_aspx" %>
