/*
 * Forwards a parcel key to the base view setup under the "Parcel" view name, with or without the
 * modal flag.
 */
using Welririx.UI.Web.Controls;

namespace Welririx.Core
{
	/// <summary>
	/// Summary description for ParcelBrowserApplet.
	/// </summary>
	public class ParcelBrowserApplet :MainBrowserApplet
	{
		public Result InitView(int parcelKey)
		{
			return InitView("Parcel", parcelKey);
		}

        public Result InitView(int parcelKey, bool modal)
        {
            return InitView("Parcel", parcelKey, modal);
		}
	}
}
