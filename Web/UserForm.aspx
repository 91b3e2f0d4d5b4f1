<%@ Page Language="C#" Inherits="Wit.WebStart.UserForm" %>
<html><body><p><%= View %>: <%= Server.HtmlEncode(Component.Name) %></p></body></html>
