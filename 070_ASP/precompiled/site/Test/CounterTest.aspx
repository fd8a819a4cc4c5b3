<%@ Page Language="C#" ClassName="Precompiled.test_countertest_aspx" Inherits="ASP.test_countertest_aspx" %>
