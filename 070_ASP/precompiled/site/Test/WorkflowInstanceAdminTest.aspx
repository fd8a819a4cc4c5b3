<%@ Page Language="C#" ClassName="Precompiled.test_workflowinstanceadmintest_aspx" Inherits="ASP.test_workflowinstanceadmintest_aspx" %>
