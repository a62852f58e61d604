/*
 * Opens the "Contact" view directly on an identity key, the same key ContactBrowserApplet looks up
 * from a contact.
 */
using Welririx.UI.Web.Controls;

namespace Welririx.Core
{
	/// <summary>
	/// Summary description for IdentityBrowserApplet.
	/// </summary>
	public class IdentityBrowserApplet: MainBrowserApplet
	{
		public Result InitView(int identityKey)
		{
			return InitView("Contact", identityKey);
		}

        public Result InitView(int identityKey, bool modal) {
            return InitView("Contact", identityKey, modal);
		}
	}
}
