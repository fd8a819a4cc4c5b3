<%@ Page Language="C#" ClassName="Precompiled.test_diagrammertest_aspx" Inherits="ASP.test_diagrammertest_aspx" %>
