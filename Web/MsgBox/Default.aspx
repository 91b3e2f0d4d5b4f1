<%@ Page Language="C#" %>
<html><body><p><%= Server.HtmlEncode(Request["message"]) %></p></body></html>
