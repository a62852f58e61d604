<%@ Control Language="C#" Inherits="Welririx.Core.Browser.ContactLicensedProfessional" %>
<w:Grid ID="_gridLicense" runat="server" CompList="Licenses">
<w:GridColumn ID="_gcKey" runat="server" Field="ContractorsLicenseKey" Header="License Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcNumber" runat="server" Field="LicenseNumber" Header="Number"/>
<w:GridColumn ID="_gcType" runat="server" Field="LicenseType" Header="Type"/>
<w:GridColumn ID="_gcStatus" runat="server" Field="Status" Header="Status"/>
<w:GridColumn ID="_gcIssued" runat="server" Field="IssueDate" Header="Issued"/>
<w:GridColumn ID="_gcExpired" runat="server" Field="ExpireDate" Header="Expires"/>
</w:Grid>
