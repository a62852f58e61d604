using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.MobileControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Welririx.Core;
using Welririx.Core.Browser;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Data;
using Welririx.UI.Web.Events;
using Welririx.Core.Configuration;

namespace Welririx.Core.Browser
{
	/// <summary>
	///		Designer for addressRelationship.
	/// </summary>
	public abstract class AddressRelationship : System.Web.UI.UserControl
	{

		#region Page_Load(object sender, System.EventArgs e)
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}
		#endregion

		#region OnInit(EventArgs e)
		/// <summary>
		/// InitializeComponent must run before base.OnInit, so the Load handler is attached before
		/// the control's init completes.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion

		#region InitializeComponent()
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
