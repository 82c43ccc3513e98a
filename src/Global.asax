<%@ Application Inherits="CustomForm.MvcApplication" Language="C#" %>
