<%@ Page Language="C#" ClassName="Precompiled.test_workflownotetest_aspx" Inherits="ASP.test_workflownotetest_aspx" %>
