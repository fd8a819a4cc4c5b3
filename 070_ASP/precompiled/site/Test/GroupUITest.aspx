<%@ Page Language="C#" ClassName="Precompiled.test_groupuitest_aspx" Inherits="ASP.test_groupuitest_aspx" %>
