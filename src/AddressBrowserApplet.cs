/*
 * Forwards each overload, keyed by address, to the base view setup under the "Address" view name.
 */
using Welririx.UI.Web.Controls;

namespace Welririx.Core
{
	/// <summary>
	/// Summary description for AddressBrowserApplet.
	/// </summary>
	public class AddressBrowserApplet: MainBrowserApplet
	{
		public Result InitView(int addressKey)
		{
            // The object cast avoids binding to the obsolete overload below, which would recurse.
            return InitView("Address", (object)addressKey);
		}

        [System.Obsolete("Maintained for compatibility. Use InitView(int)")]
        public Result InitView(string notUsed, int addressKey)
		{
            return InitView(addressKey);
		}

        public Result InitView(int addressKey, bool modal) {
            return InitView("Address", addressKey, modal);
		}
	}
}
