<%@ Page Language="C#" ClassName="Precompiled.test_documententrytest_aspx" Inherits="ASP.test_documententrytest_aspx" %>
