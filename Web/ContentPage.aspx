<%@ Page Language="C#" %>
<html><body><p>没有权限</p></body></html>
