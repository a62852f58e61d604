<%@ Control Language="C#" Inherits="Welririx.Core.BrowserSearchPane" %>
<w:GroupBox ID="_gbUpper" runat="server" Text="Search for">
  <w:DropDownBox ID="_ddSearchType" runat="server" ServerRule="OnTypeChanged" />
  <w:Label ID="_lbNoPermission" runat="server" Text="You have no permission to search any type of record." />
  <w:CheckBox ID="cbExpAddr" runat="server" Text="Include expired addresses" />
  <w:EditBox ID="ebStatus" runat="server" Caption="Status" />
  <w:UserControlContainer ID="_ucSearchContainer" runat="server" />
</w:GroupBox>
