<%@ Page Language="C#" ClassName="Precompiled.test_selectablelisttest_aspx" Inherits="ASP.test_selectablelisttest_aspx" %>
