using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Welririx.Core
{
	/// <summary>
	/// Summary description for BrowserTreePane.
	/// </summary>
	public class BrowserTreePane : System.Web.UI.UserControl
	{
		

		/// <summary>
		/// Intentionally empty; the control has no load logic of its own, so this pane holds markup
		/// only.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}
	}
}
