<%@ Page Language="C#" ClassName="Precompiled.test_errorreporttest_aspx" Inherits="ASP.test_errorreporttest_aspx" %>
