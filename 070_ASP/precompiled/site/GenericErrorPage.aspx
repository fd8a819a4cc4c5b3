<%@ Page Language="C#" ClassName="Precompiled.genericerrorpage_aspx" Inherits="ASP.genericerrorpage_aspx" %>
