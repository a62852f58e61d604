namespace Welririx.Core.Browser
{
	using Welririx.UI.Web.Controls;
	using System.Data;

	/// <summary>
	/// Summary description for AddressLicenseApplet.
	/// </summary>
	public class AddressLicenseApplet : PropertyLicenseGridAppletBase
	{
		#region Implementation
		/// <summary>
		/// The location of the child applet
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				return this.PagePath + "/ChildApplets/AddressLicense.ascx";
			}
		}

		/// <summary>
		/// Loads data from the database.
		/// </summary>
		/// <returns><see cref="Result"/> object which indicates the success of the method</returns>
		protected override Result InitialLoad()
		{
			Result objResult;
			objResult = Result.Success;

			// The grid id must match the control id in AddressLicense.ascx.
			Grid grid = (Grid) FindControl(_GridId);

			DataTable data;
			// Licenses are matched on their address key path, so Key must be an address key.
			objResult = LoadData((int)Key, out data, "Address.AddressKey");
			if (objResult.IsSuccess)
			{
				objResult = grid.State.AddData(data, true);
			}
			return objResult;
		}

		/// <summary>
		/// Retrieves the total number of records associated with this
		/// applet
		/// </summary>
		/// <param name="key">Key of the record the applet is describing</param>
		/// <param name="result">Receives the number of records associated with the key</param>
		/// <returns>Result with status information</returns>
		public override Result GetDataCount(string key, int[] result)
        {
			Result objResult;
			objResult = Result.Success;

			DataTable data;
			// int.Parse throws on a non-numeric key; the row count is read whatever the load
			// result.
			objResult = LoadData(int.Parse(key), out data, "Address.AddressKey");
			result[0] = data.Rows.Count;
			return objResult;
		}

		private static readonly string _GridId = "_gridAddressLicenseLink";
		#endregion
	}
}
