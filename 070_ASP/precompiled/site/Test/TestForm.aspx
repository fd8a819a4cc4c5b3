<%@ Page Language="C#" ClassName="Precompiled.test_testform_aspx" Inherits="ASP.test_testform_aspx" %>
