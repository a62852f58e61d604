using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.HtmlControls;
using System.Web.UI.MobileControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using Welririx.Core;
using Welririx.Core.Browser;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Data;
using Welririx.UI.Web.Events;
using Welririx.Core.Configuration;
using CRMFX = Welririx.CRM;

namespace Welririx.Core.Browser
{
	/// <summary>
	///		Designer for parcelServiceRequest.
	/// </summary>
	public abstract class ParcelServiceRequest : System.Web.UI.UserControl
	{

		#region Page_Load(object sender, System.EventArgs e)
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}
		#endregion

		#region OnInit(EventArgs e)
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		#endregion

		#region InitializeComponent()
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}

namespace Welririx.Core.Browser
{
	/// <summary>
	///		Summary description for ParcelServiceRequestApplet.
	/// </summary>
	public class ParcelServiceRequestApplet : BrowserChildAppletBase
	{
		#region DefineConstants
		/// <summary>
		/// Id of the service-request collection in CompList that the grid binds to.
		/// </summary>
		private static readonly string _CompListId = "ServiceRequest";
		#endregion
		
		#region PageURL
		/// <summary>
		///		Returns the URL of the HTML used for the Developer Override 
		///		provided in page size editor
		/// </summary>
		protected override string PageUrl
		{
			get
			{
                return this.PagePath + "/ChildApplets/ParcelServiceRequest.ascx";
			}
		}
		#endregion

		#region InitViewEx
		public override Result InitViewEx(object key, string uccid)
		{
            // Registered before base.InitViewEx, because InitialLoad reads it back by this id.
            CompList.Add("Welririx.CRM.ServiceRequestCollection", _CompListId);

			return base.InitViewEx(key, uccid);
		}
		#endregion

		#region Initial Load
		/// <summary>
		/// Perform any load that is specific to this applet
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad()
		{
            //Get the Collection
            CRMFX.IServiceRequestCollection requests
                = (CRMFX.IServiceRequestCollection) CompList.GetByID(_CompListId);

			// populate the data from the server
			return LoadData((int) Key, requests);
		}
		#endregion

		#region LoadData
		/// <summary>
		/// Loads the service requests for the incoming parcel
		/// </summary>
		/// <returns></returns>
        private Result LoadData(int key, CRMFX.IServiceRequestCollection requests)
		{
			Result result = Result.Success;
			
			if (result.IsSuccess)
			{		
				requests.Parcel = key;

				result += requests.Load();
			}

			return result;
		}
		#endregion

		#region OnGridZoom
		/// <summary>
		/// Called when the link has been navigated to
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
        public virtual Result OnGridZoom(int key)
        {
            Result result = Result.Success;

            result = OpenApplet("Welririx.CRM.SRInfoViewerChildApplet", key);

            return result;
        }
		#endregion

		#region GetDataCount
		/// <summary>
		/// Uses a new collection so the grid's requests are not reloaded. Exceptions, including a
		/// bad key, become a -1 error Result.
		/// </summary>
		public override Result GetDataCount(string key, int[] result)
		{
			Result resResult;

			try
			{
                CRMFX.IServiceRequestCollection sreqs = NewComponent<CRMFX.IServiceRequestCollection>();
			
				resResult = LoadData(int.Parse(key), sreqs);

				sreqs.TryGetTotalCount(true, ref result[0]);
			
			}
			catch(Exception ex)
			{
				resResult = new Result(-1, ResultSeverity.Error, ex);
			}

			return resResult;
		}
		#endregion
	}
}
