/*
 * Forwards a property key to the base view setup under the "Property" view name, with or without
 * the modal flag.
 */
using Welririx.UI.Web.Controls;

namespace Welririx.Core
{
	/// <summary>
	/// Summary description for PropertyBrowserApplet.
	/// </summary>
	public class PropertyBrowserApplet: MainBrowserApplet
	{
		public Result InitView(int propertyKey)
		{
			return InitView("Property", propertyKey);
		}

        public Result InitView(int propertyKey, bool modal)
        {
            return InitView("Property", propertyKey, modal);
		}
	}
}
