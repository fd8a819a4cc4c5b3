<%@ Page Language="C#" ClassName="Precompiled.test_documentviewtest_aspx" Inherits="ASP.test_documentviewtest_aspx" %>
