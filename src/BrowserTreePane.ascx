<%@ Control Language="C#" Inherits="Welririx.Core.BrowserTreePane" %>
<w:Splitter ID="_splitter" runat="server">
  <w:GroupBox ID="_gbLeft" runat="server" Text="Records">
    <w:Tree ID="_tree" runat="server" />
  </w:GroupBox>
  <w:GroupBox ID="_gbRight" runat="server" Text="Details">
    <w:UserControlContainer ID="_ucInfoContainer" runat="server" />
  </w:GroupBox>
</w:Splitter>
