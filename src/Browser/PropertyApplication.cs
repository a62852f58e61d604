using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.Core.Utils;
using System;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Code-behind for the PropertyApplication child control. The field names must match the
	/// control IDs in the markup so they bind.
	/// </summary>
	public abstract class PropertyApplication : System.Web.UI.UserControl
	{
		protected Grid addressContactLink;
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

		private void Page_Load(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent runs before base.OnInit so that the Load handler is in place before
		/// init completes.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			//   CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}

		/// <summary>
		///   Required method for Designer support - do not modify
		///   the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new EventHandler(this.Page_Load);
		}
	}
}
