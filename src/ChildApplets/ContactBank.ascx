<%@ Control Language="C#" Inherits="Welririx.Core.Browser.ContactBank" %>
<w:Grid ID="_gridContactAccountLink" runat="server" CompList="IdentityBankingCollection">
<w:GridColumn ID="_gcKey" runat="server" Field="IdentityBankingKey" Header="Bank Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcBank" runat="server" Field="BankName" Header="Bank"/>
<w:GridColumn ID="_gcNumber" runat="server" Field="AccountNumber" Header="Account Number"/>
<w:GridColumn ID="_gcType" runat="server" Field="AccountType" Header="Type"/>
<w:GridColumn ID="_gcActive" runat="server" Field="IsActive" Header="Active"/>
<w:GridColumn ID="_gcEffective" runat="server" Field="EffectiveDate" Header="Effective"/>
<w:GridColumn ID="_gcUpdate" runat="server" Field="IdentityBankingKey" Header="Update" ServerRule="OnUpdateBankInformation"/>
</w:Grid>
<w:Button ID="_btAddBank" runat="server" Text="Add Bank Information" ServerRule="OnAddBankInformation"/>
