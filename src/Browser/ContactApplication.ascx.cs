/*
 * Code-behind for an abstract ASP.NET user control that shows a contact's applications in grids.
 * It keeps no state of its own beyond control references. On Init it attaches an empty Load
 * handler, then hands control to the base class, so all data binding happens elsewhere.
 */
namespace Welririx.Core.Browser
{
    using System;
    using System.Net.Mail;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Welririx.Core;
    using Welririx.Core.Data;
    using Welririx.Core.Data.Paging;
    using Welririx.Core.Business;
    using Welririx.Property;
    using Welririx.Resources;
    using Welririx.UI.Web.Controls;

    /// <summary>
    ///		Summary description for ContactApplication.
    /// </summary>
    public abstract class ContactApplication : System.Web.UI.UserControl
    {
        /// <summary>
        /// ASP.NET fills these protected fields from markup controls with the same IDs. Nothing in
        /// this class reads them, but renaming one breaks that binding.
        /// </summary>
        protected Grid ContactContactLink;
        protected GridColumn firstname;
        protected GridColumn lastName;
        protected GridColumn isOwner;
        protected GridColumn occupantFromDate;
        protected GridColumn occupantToDate;
        protected GridColumn ownerFromDate;
        protected Grid Grid1;
        protected GridColumn glastName;
        protected GridColumn gfirstName;
        protected GridColumn gowner;
        protected GridColumn goccupantFrom;
        protected GridColumn gOccupantTo;
        protected GridColumn gownerFrom;
        protected GridColumn gownerTo;
        protected GridColumn ownerToDate;
        protected GridColumn gridColumn1;
        protected GridColumn gridColumn2;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code

        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs first so the Load handler is attached before the base Init
            // logic and the later Load event.
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
