namespace Welririx.Core.Browser
{
	using System;
	using Welririx.Core.Business;
	using Welririx.UI.Web.Controls;
	using Welririx.Core.UI;
	using Welririx.Core.Configuration;

	/// <summary>
	/// Code-behind for the application grid control; the declared fields bind to controls of the
	/// same IDs in the markup.
	/// </summary>
	public abstract class AddressApplication : System.Web.UI.UserControl
	{
		/// <summary>
		/// These fields are set only for controls with matching IDs, and any without one stay null.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid addressContactLink;
		protected Welririx.UI.Web.Controls.GridColumn firstname;
		protected Welririx.UI.Web.Controls.GridColumn lastName;
		protected Welririx.UI.Web.Controls.GridColumn isOwner;
		protected Welririx.UI.Web.Controls.GridColumn occupantFromDate;
		protected Welririx.UI.Web.Controls.GridColumn occupantToDate;
		protected Welririx.UI.Web.Controls.GridColumn ownerFromDate;

		protected Welririx.UI.Web.Controls.Grid Grid1;
		protected Welririx.UI.Web.Controls.GridColumn glastName;
		protected Welririx.UI.Web.Controls.GridColumn gfirstName;
		protected Welririx.UI.Web.Controls.GridColumn gowner;
		protected Welririx.UI.Web.Controls.GridColumn goccupantFrom;
		protected Welririx.UI.Web.Controls.GridColumn gOccupantTo;
		protected Welririx.UI.Web.Controls.GridColumn gownerFrom;
		protected Welririx.UI.Web.Controls.GridColumn gownerTo;
		protected Welririx.UI.Web.Controls.GridColumn ownerToDate;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn1;
		protected Welririx.UI.Web.Controls.GridColumn gridColumn2;


		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Raises the Init event.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnInit(EventArgs e)
		{
			// 
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit so Load is wired before the base
			// raises Init.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
