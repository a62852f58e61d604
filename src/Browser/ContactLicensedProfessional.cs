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
using ResourcesFX = Welririx.Resources;

namespace Welririx.Core.Browser
{
	/// <summary>
	///		Designer for contactLicensedProfessional.
	/// </summary>
	public abstract class ContactLicensedProfessional : System.Web.UI.UserControl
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
	///		Lists the contractor licenses of a contact.
	/// </summary>
	public class ContactLicensedProfessionalApplet : BrowserChildAppletBase
	{
		/// <summary>
		/// Id of the collection in CompList that the grid binds to.
		/// </summary>
		private static readonly string _CompListId = "Licenses";
		
		/// <summary>
		///		Returns the URL of the HTML used for the Developer Override 
		///		provided in page size editor
		/// </summary>
        protected override string PageUrl
		{
			get
			{
				return this.PagePath + "/ChildApplets/ContactLicensedProfessional.ascx";
			}
		}
		
		public override Result InitViewEx(object key, string uccid)
		{
			//The data member that holds the list of Licenses for the user.
			CompList.Add("Welririx.Resources.ContractorsLicenseCollection", _CompListId);
			return base.InitViewEx(key, uccid);
		}

		/// <summary>
		/// Perform any load that is specific to this applet
		/// </summary>
		/// <returns></returns>
		protected override Result InitialLoad()
		{
			//Get the Component
			ResourcesFX.IContractorsLicenseCollection licenses = (ResourcesFX.IContractorsLicenseCollection) CompList.GetByID(_CompListId);
			
			// populate the data from the server
			return LoadData((int) Key, licenses);
		}


		/// <summary>
		/// Loads the licenses for the incoming identity
		/// </summary>
		/// <returns></returns>
		private Result LoadData(int key, ResourcesFX.IContractorsLicenseCollection licenses)
		{
			Result result = Result.Success;

			ResourcesFX.IContactIdentity id = (ResourcesFX.IContactIdentity) ServerApplication.NewComponent("Welririx.Resources.ContactIdentity", licenses.UserInfo);
			id.IdentityKey = key;
			result = id.LoadByKey();

			// The licences are copied only when the identity loaded.
			if(result.IsSuccess)
			{
				ResourcesFX.IContractorsLicenseCollection contractorLicenses;
				result = id.GetContractorsLicenses(out contractorLicenses);
				
				licenses.Clear();
				
				foreach (ResourcesFX.IContractorsLicense license in contractorLicenses)
				{
					licenses.Add(license);
				}
			}

			return result;
		}


		/// <summary>
		/// Called when the link has been navigated to
		/// </summary>
		/// <param name="key"></param>
		/// <returns></returns>
		public virtual Result OnGridZoom(string key)
		{
			Result result = Result.Success;

			return result;
		}

		/// <summary>
		/// Gets the number of data rows.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <param name="result">The result.</param>
		/// <returns></returns>
		public override Result GetDataCount(string key, int[] result)
		{
			Result resResult;

			try
			{
				// A fresh collection so the count does not disturb the grid's collection. A
				// non-numeric key throws and becomes a -1 error Result.
				ResourcesFX.IContractorsLicenseCollection licenses = NewComponent<ResourcesFX.IContractorsLicenseCollection>();

				resResult = LoadData(int.Parse(key), licenses);
				licenses.TryGetTotalCount(true, ref result[0]);
				
			}
			catch(Exception ex)
			{
				resResult = new Result(-1, ResultSeverity.Error, ex);
			}

			return resResult;
		}
	}
}
