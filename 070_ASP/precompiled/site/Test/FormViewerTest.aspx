<%@ Page Language="C#" ClassName="Precompiled.test_formviewertest_aspx" Inherits="ASP.test_formviewertest_aspx" %>
