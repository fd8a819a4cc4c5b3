<%@ Page Language="C#" ClassName="Precompiled.testpage_aspx" Inherits="ASP.testpage_aspx" %>
