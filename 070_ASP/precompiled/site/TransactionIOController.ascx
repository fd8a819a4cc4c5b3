<%@ Control Language="C#" ClassName="Precompiled.transactioniocontroller_ascx" Inherits="ASP.transactioniocontroller_ascx" %>
