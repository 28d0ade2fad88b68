<%@ Page Language="C#" AutoEventWireup="true" Inherits="WebApplication1.WebForm1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><meta charset="utf-8" /><title>上传图片</title></head>
<body>
<form id="Form1" runat="server" enctype="multipart/form-data">
<asp:Label id="Label1" runat="server" Text="请选择图片：" />
<input id="upImage" type="file" runat="server" />
<asp:Button id="btnUp" runat="server" Text="上传" /><br />
<asp:Label id="Label2" runat="server" Text="原图：" />
<asp:Image id="imageSource" runat="server" /><br />
<asp:Label id="Label3" runat="server" Text="缩略图：" />
<asp:Image id="imageSmall" runat="server" />
</form>
</body>
</html>
