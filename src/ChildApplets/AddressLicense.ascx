<%@ Control Language="C#" Inherits="Welririx.Core.Browser.AddressLicense" %>
<w:Grid ID="_gridAddressLicenseLink" runat="server">
<w:GridColumn ID="_gcKey" runat="server" Header="Key" ServerRule="OnGridZoom"/>
<w:GridColumn ID="_gcNumber" runat="server" Header="Number"/>
<w:GridColumn ID="_gcType" runat="server" Header="Type"/>
<w:GridColumn ID="_gcName" runat="server" Header="Name"/>
<w:GridColumn ID="_gcStatus" runat="server" Header="Status"/>
<w:GridColumn ID="_gcCategory" runat="server" Header="Category"/>
<w:GridColumn ID="_gcEndorsements" runat="server" Header="Endorsements"/>
<w:GridColumn ID="_gcMilestone" runat="server" Header="Milestone"/>
<w:GridColumn ID="_gcIsPrimary" runat="server" Header="Primary"/>
<w:GridColumn ID="_gcLicenseDate" runat="server" Header="License Date"/>
<w:GridColumn ID="_gcIssuedDate" runat="server" Header="Issued"/>
<w:GridColumn ID="_gcInactiveDate" runat="server" Header="Inactive"/>
<w:GridColumn ID="_gcExpiredDate" runat="server" Header="Expired"/>
<w:GridColumn ID="_gcAddress" runat="server" Header="Address"/>
<w:GridColumn ID="_gcAddressKey" runat="server" Header="Address Key" ServerRule="OnZoomAddress"/>
</w:Grid>
