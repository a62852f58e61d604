namespace Welririx.Core.Browser
{
	using Welririx.UI.Web.Controls;
	using System.Data;

	/// <summary>
	/// Summary description for AddressCaseApplet.
	/// </summary>
	public class AddressCaseApplet : PropertyCaseGridAppletBase
	{
		#region Implementation
		/// <summary>
		/// The location of the child applet
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				return this.PagePath + "/ChildApplets/AddressCase.ascx";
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

			// The grid id must match the control id in the ascx, or the cast result is null and
			// AddData throws.
			Grid grid = (Grid) FindControl(_GridId);

			DataTable data;
			// Rows are matched on the address key path of the Case, so Key must be an address key.
			objResult = LoadData((int)Key, out data, "Address.AddressKey");
			if (objResult.IsSuccess)
			{
				// Data is added to the grid only when loading succeeded; on failure the grid stays
				// empty and the failure result is returned.
				objResult = grid.State.AddData(data, true);
			}
			return objResult;
		}

		/// <summary>
		/// Retrieves the total number of records associated with this
		/// applet
		/// </summary>
		/// <param name="key">Key of the record the applet is describing</param>
		/// <param name="result">Hold the Result</param>
		/// <returns>Result.Success if the method succeeds, Result.Failure
		/// otherwise.</returns>
		public override Result GetDataCount(string key, int[] result)
        {
			Result objResult;
			objResult = Result.Success;

			DataTable data;
			// int.Parse throws on a non-numeric key. The row count is read even when loading
			// fails, so data must not be left null by LoadData.
			objResult = LoadData(int.Parse(key), out data, "Address.AddressKey");
			result[0] = data.Rows.Count;
			return objResult;
		}

		private static readonly string _GridId = "_gridAddressCaseLink";
		#endregion
	}
}
