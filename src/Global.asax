<%@ Application Inherits="EAD_Proj1a.MvcApplication" Language="C#" %>
