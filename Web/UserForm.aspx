<%@ Page Language="C#" Inherits="Wit.WebStart.UserForm" %>
<html><body><p><%= View %>: <%= Component.Name %></p></body></html>
