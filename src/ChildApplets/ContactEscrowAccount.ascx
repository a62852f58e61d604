<%@ Control Language="C#" Inherits="Welririx.Core.Browser.ContactEscrowAccount" %>
<w:Grid ID="_gridEscrow" runat="server" CompList="Escrow">
<w:GridColumn ID="_gcKey" runat="server" Field="EscrowAccountKey" Header="Escrow Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcNumber" runat="server" Field="EscrowNumber" Header="Number"/>
<w:GridColumn ID="_gcStatus" runat="server" Field="Status" Header="Status"/>
<w:GridColumn ID="_gcBalance" runat="server" Field="Balance" Header="Balance"/>
<w:GridColumn ID="_gcOpenDate" runat="server" Field="OpenDate" Header="Opened"/>
<w:GridColumn ID="_gcHolder" runat="server" Field="AccountHolder.DisplayText" Header="Holder"/>
</w:Grid>
