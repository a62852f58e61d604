using System;
using System.Web;
using System.Web.SessionState;
using Welririx.UI.Web.Controls;

namespace Welririx.Core
{
	/// <summary>
	/// Summary description for MainBrowser.
	/// </summary>
	public class MainBrowser : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.DropDownBox _ddSearchType;
		protected Welririx.UI.Web.Controls.Tree _tree;
		protected Welririx.UI.Web.Controls.UserControlContainer _ucInfoContainer;
		protected Welririx.UI.Web.Controls.UserControlContainer _ucSearchContainer;
		protected Welririx.UI.Web.Controls.GroupBox _gbLeft;
		protected Welririx.UI.Web.Controls.Splitter _splitter;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.GroupBox _gbRight;
		protected Welririx.UI.Web.Controls.MapDrawer MapDrawer1;
		protected Welririx.UI.Web.Controls.GroupBox _gbTop;

		/// <summary>
		/// Exposes the splitter so code outside the page can reach the protected field.
		/// </summary>
		public Welririx.UI.Web.Controls.Splitter Splitter 
		{
			get { return _splitter; }
		}

		/// <summary>
		/// Exposes the search type selector under a public name; it returns the same control as
		/// _ddSearchType.
		/// </summary>
		public Welririx.UI.Web.Controls.DropDownBox TypeDropDown 
		{
			get { return _ddSearchType; }
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code

		/// <summary>
		/// Raises the <see cref="E:System.Web.UI.Control.Init(System.EventArgs)" /> event.
		/// </summary>
		/// <param name="e">An <see cref="T:System.EventArgs" /> object that contains the event data.</param>
		protected override void OnInit(EventArgs e)
		{
			// Components are set up before base.OnInit so the header title and the Load handler
			// are in place when the base class raises Init.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            base.HeaderTitle = "Contact and Property Browser";
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
