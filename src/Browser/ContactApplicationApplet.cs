using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;

namespace Welririx.Core.Browser
{
    /// <summary>
    /// Lists applications filed by a contact; the loading is done by LoadApplications in the base
    /// class.
    /// </summary>
    public class ContactApplicationApplet : ContactApplicationAppletBase
    {
        /// <summary>
        /// Must match the grid id in ContactApplication.ascx.
        /// </summary>
        private static readonly string _GridId = "_gridContactApplicationLink";

        /// <summary>
        /// Return the page url
        /// </summary>
        protected override string PageUrl
        {
            get { return PagePath + "/ChildApplets/ContactApplication.ascx"; }
        }

        /// <summary>
        /// Initialize the applet
        /// </summary>
        /// <returns>Result</returns>
        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            Grid grid = (Grid)FindControl(_GridId);

            DataTable data;

            // Load Applications with ContactKey as key.
            result = LoadApplications(Key, "Contact.Identity", out data);

            // On failure the grid stays empty and the failing result is returned.
            if (result.IsSuccess)
            {
                result = grid.State.AddData(data, true);
            }

            return result;
        }

        /// <summary>
        /// Abstract method that gets the number of data available for the child applet.
        /// </summary>
        /// <param name="key">Key, typically the key of the currently selected item in the portal applet.</param>
        /// <param name="result">Result value, holds the return value of this method.  This parameter is passed by reference.</param>
        /// <returns>Result. Returns true if the call succeeds without an error.</returns>
        public override Result GetDataCount(string key, int[] result)
        {
            // Unlike the other panels this count has no try/catch, so a non-numeric key throws
            // from int.Parse instead of returning an error result.
            DataTable data;

            // Load Applications with ContactKey as key.
            Result r = LoadApplications(int.Parse(key), "Contact.Identity", out data);

            // The count is the number of rows actually returned, not a total reported by the data
            // layer.
            result[0] = data.Rows.Count;

            return r;
        }
    }
}
