<%@ Page Language="C#" ClassName="Precompiled.test_routesecuritymaintenancetest_aspx" Inherits="ASP.test_routesecuritymaintenancetest_aspx" %>
