/*
 * Fills the parcel license grid for one parcel and counts that parcel's rows for a given key. Both
 * methods go through the inherited LoadData with the "Parcel.ParcelKey" column path.
 */
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.Core.Utils;
using Welririx.Presentation;
using System.Data;
using Welririx.LangRes;

namespace Welririx.Core.Browser
{
	/// <summary>
	/// Applet to called by the WebDatabaseContentProxy for the ParcelLicense."
	/// </summary>
	public class ParcelLicenseApplet : PropertyLicenseGridAppletBase
	{
        private static readonly string _GridId = "_gridParcelLicenseLink";

		protected override string PageUrl
		{
			get { return this.PagePath + "/ChildApplets/ParcelLicense.ascx"; }
		}
		
		protected override Result InitialLoad()
		{
			Result r = Result.Success;
			Grid g = (Grid)this.FindControl(_GridId);
			DataTable d;
			r = this.LoadData((int)base.Key, out d, "Parcel.ParcelKey");
			// The grid only receives the table if the load succeeded.
			if (r.IsSuccess)
				r = g.State.AddData(d, true);
			return r;
		}

        /// <summary>
        /// Returns true on every instance, which switches on the inherited DontLoadPrimary
        /// behaviour for this applet.
        /// </summary>
        protected override bool DontLoadPrimary
        {
            get
            {
                return true;
            }
        }

		public override Result GetDataCount(string key, int[] result)
		{
			Result r = Result.Success;
			DataTable d;
			// A non-numeric key makes int.Parse throw here uncaught. The row count lands in
			// result[0].
			r = this.LoadData(int.Parse(key), out d, "Parcel.ParcelKey");
			result[0] = d.Rows.Count;
			return r;
		}
	}
}
