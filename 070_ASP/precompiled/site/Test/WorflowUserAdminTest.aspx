<%@ Page Language="C#" ClassName="Precompiled.test_worflowuseradmintest_aspx" Inherits="ASP.test_worflowuseradmintest_aspx" %>
