/*
 * Code-behind for a search pane user control; it declares the pane's controls as fields and does
 * nothing on load.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Welririx.Core
{
	/// <summary>
	/// Summary description for Browser_SearchPane.
	/// </summary>
	public class BrowserSearchPane : System.Web.UI.UserControl
	{
		/// <summary>
		/// In ASP.NET code-behind, protected fields whose names match control IDs in the markup are
		/// assigned by the page framework.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupBox _gbUpper;
		protected Welririx.UI.Web.Controls.DropDownBox _ddSearchType;
		protected Welririx.UI.Web.Controls.CheckBox cbExpAddr;
		protected Welririx.UI.Web.Controls.Label _lbNoPermission;
		protected Welririx.UI.Web.Controls.UserControlContainer _ucSearchContainer;
		protected Welririx.UI.Web.Controls.Splitter _splitter;
		protected Welririx.UI.Web.Controls.GroupBox _gbRight;
		protected Welririx.UI.Web.Controls.UserControlContainer _ucInfoContainer;
		protected Welririx.UI.Web.Controls.GroupBox _gbLeft;
		protected Welririx.UI.Web.Controls.Tree _tree;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}
	}
}
