<%@ Page Language="C#" ClassName="Precompiled.test_deleteconfirmbuttontest_aspx" Inherits="ASP.test_deleteconfirmbuttontest_aspx" %>
