<%@ Page Language="C#" ClassName="Precompiled.test_workflowsetuptest_aspx" Inherits="ASP.test_workflowsetuptest_aspx" %>
