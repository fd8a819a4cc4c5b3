<%@ Control Language="C#" ClassName="Precompiled.filteredtextbox_ascx" Inherits="ASP.filteredtextbox_ascx" %>
