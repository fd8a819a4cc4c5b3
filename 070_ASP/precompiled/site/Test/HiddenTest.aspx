<%@ Page Language="C#" ClassName="Precompiled.test_hiddentest_aspx" Inherits="ASP.test_hiddentest_aspx" %>
