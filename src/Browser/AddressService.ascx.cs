namespace Welririx.Core.Browser
{
	using System;

	/// <summary>
	/// Summary description for AddressService.
	/// </summary>
	public abstract class AddressService : System.Web.UI.UserControl
	{
		#region Private Methods
		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region Designer Members
		/// <summary>
		/// The handler is wired before base.OnInit so it is attached in time for Load.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			this.InitializeComponent();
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
