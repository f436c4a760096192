<%@ Application Inherits="UseCustomColumn.Global" %>
