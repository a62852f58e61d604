/*
 * Loads the contact for a key to find its identity, then opens the "Contact" view on that identity
 * key.
 */
using Welririx.UI.Web.Controls;
using Welririx.Resources;
using Welririx.Core.Business;

namespace Welririx.Core
{
	/// <summary>
	/// Summary description for ContactBrowserApplet.
	/// </summary>
	public class ContactBrowserApplet: MainBrowserApplet
	{
		public Result InitView(int contactKey)
		{
			// Defaults to modal.
			return InitView(contactKey, true);
		}

        public Result InitView(int contactKey, bool modal)
        {
            Result r = Result.Success;
            IContact c = (IContact)NewComponent("Welririx.Resources.Contact");
            c.ContactKey = contactKey;
            r = c.Load();

            if (r.IsSuccess)
            {
                // Runs only if the load succeeded; otherwise the load failure is returned
                // unchanged.
                r = InitView("Contact", c.Identity.IdentityKey, modal);
            }

            return r;
        }
	}
}
