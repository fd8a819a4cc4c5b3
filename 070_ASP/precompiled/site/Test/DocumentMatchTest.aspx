<%@ Page Language="C#" ClassName="Precompiled.test_documentmatchtest_aspx" Inherits="ASP.test_documentmatchtest_aspx" %>
