<%@ Page Language="C#" %>
<html><body><p>错误: <%= Server.HtmlEncode(Request["message"]) %></p></body></html>
