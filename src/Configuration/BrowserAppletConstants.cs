/*
 * Holds applet monikers as string constants in three static classes, one per namespace, so code in
 * each namespace can name an applet without repeating the literal. Several monikers are declared
 * in more than one class with identical text. Renaming one therefore means changing every copy.
 */
namespace Welririx.Core.Browser
{
    /// <summary>
    /// Monikers of the applets that the child grids open.
    /// </summary>
    public static class BrowserAppletConstants
    {
        /// <summary>
        /// Same text as BrowserApps.Account; the two must stay equal.
        /// </summary>
        public const string AccountInformationViewer = "Welririx.Billing.AccountInformationViewerApplet";
        public const string AssetInfoViewer = "Welririx.AssetManagement.AssetInfoViewerApplet";
        /// <summary>
        /// Same text as BrowserApps.Address.
        /// </summary>
        public const string AddressBrowserApplet = "Welririx.Core.AddressBrowserApplet";
        /// <summary>
        /// Identical to Constants.APPLET_PARCELBROWSER and BrowserApps.Parcel; change all three
        /// together.
        /// </summary>
        public const string ParcelBrowserApplet = "Welririx.Core.ParcelBrowserApplet";
        /// <summary>
        /// Identical to Constants.APPLET_PROPERTYBROWSER and BrowserApps.Property; change all three
        /// together.
        /// </summary>
        public const string PropertyBrowserApplet = "Welririx.Core.PropertyBrowserApplet";
        public const string BuildingApplicationViewer = "Welririx.CDR.Building.BldgApplicationViewerApplet";
        public const string PlanningApplicationViewer = "Welririx.CDR.Planning.PlanApplicationViewerApplet";
        public const string ProjectApplicationViewer = "Welririx.CDR.Project.ProjApplicationViewerApplet";
        public const string UseApplicationViewer = "Welririx.CDR.Use.UseApplicationViewerApplet";
    }
}

namespace Welririx.Core.Browser.Diagnostics
{
    /// <summary>
    /// Upper-case copies for the Diagnostics namespace; the parcel and property entries repeat
    /// those above, the others appear only here or in BrowserApps.
    /// </summary>
    public static class Constants
    {
        /// <summary>The address contact grid passes contact keys, not identity keys.</summary>
        public const string APPLET_CONTACTBROWSER = "Welririx.Core.ContactBrowserApplet";
        public const string APPLET_PARCELBROWSER = "Welririx.Core.ParcelBrowserApplet";
        public const string APPLET_PROPERTYBROWSER = "Welririx.Core.PropertyBrowserApplet";
        public const string APPLET_MANAGEADDRESSSERVICES = "Welririx.Billing.ManageAddressServicesApplet";
        public const string APPLET_SRINFOVIEWERCHILD = "Welririx.CRM.SRInfoViewerChildApplet";
        public const string APPLET_WORKORDERVIEWER = "Welririx.WorkManagement.WorkOrderViewerApplet";
        public const string APPLET_CASEVIEWER = "Welririx.CDR.CodeEnforcement.CaseViewerApplet";
        public const string APPLET_LICAPPLICATIONVIEWER = "Welririx.CDR.BusinessLicense.LicApplicationViewerApplet";
    }
}

namespace Welririx.Presentation
{
    /// <summary>
    /// Five short names, each equal in text to a moniker declared earlier in this file (Account,
    /// Address, Parcel, Property above, Contact in Constants).
    /// </summary>
    public static class BrowserApps
    {
        public const string Account = "Welririx.Billing.AccountInformationViewerApplet";
        public const string Address = "Welririx.Core.AddressBrowserApplet";
        /// <summary>The parcel and property contact grids pass contact keys.</summary>
        public const string Contact = "Welririx.Core.ContactBrowserApplet";
        public const string Parcel = "Welririx.Core.ParcelBrowserApplet";
        public const string Property = "Welririx.Core.PropertyBrowserApplet";
    }
}
