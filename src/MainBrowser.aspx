<%@ Page Language="C#" Inherits="Welririx.Core.MainBrowser" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Contact and Property Browser</title></head>
<body>
<form method="post">
  <w:NavigationBar ID="NavigationBar1" runat="server">
    <w:Button ID="load" runat="server" Text="Search" ServerRule="OnSearch" />
    <w:Button ID="clear" runat="server" Text="Clear" ServerRule="OnClear" />
    <w:Button ID="_btAction" runat="server" Text="Actions" />
    <w:Button ID="_btMapDrawer" runat="server" Text="Map drawer" />
  </w:NavigationBar>
  <w:MapDrawer ID="MapDrawer1" runat="server" />
  <w:TabPane ID="tpMain" runat="server">
    <w:TabPage ID="_tpSearch" runat="server" Text="Search" />
    <w:TabPage ID="_tpList" runat="server" Text="List" />
  </w:TabPane>
</form>
</body>
</html>
