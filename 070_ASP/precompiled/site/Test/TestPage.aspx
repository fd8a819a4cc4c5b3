<%@ Page Language="C#" ClassName="Precompiled.test_testpage_aspx" Inherits="ASP.test_testpage_aspx" %>
