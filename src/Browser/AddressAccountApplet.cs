/*
 * Lists the accounts tied to one address. InitViewEx registers an account collection in CompList
 * under the id "Account". InitialLoad later fetches that collection back, filters it by the applet
 * key as the address and loads it. GetDataCount runs the same load on a fresh component and never
 * touches CompList. OnGridZoom opens the account viewer for a grid row's key.
 */
namespace Welririx.Core.Browser
{
    using System;
    using Welririx.Billing;
    using Welririx.Core.Business;

    public class AddressAccountApplet : BrowserChildAppletBase
    {
        private static readonly string _CompListId = "Account";

        public virtual Result OnGridZoom(int key)
        {
            Result result = Result.Success;
            result = OpenApplet(BrowserAppletConstants.AccountInformationViewer, key);
            return result;
        }

        protected override string PageUrl
        {
            get { return PagePath + "/ChildApplets/AddressAccount.ascx"; }
        }

        public override Result InitViewEx
        (
            object key
        ,   string uccid
        )
        {
            // InitialLoad looks the collection up by this same id and casts it to
            // IAccountCollection, so this registration has to happen before any initial load.
            this.CompList.Add("Welririx.Billing.AccountCollection", _CompListId);
            return base.InitViewEx( key,uccid );
        }

        protected override Result InitialLoad()
        {
            Result result	= Result.Success;
            IAccountCollection accounts	= (IAccountCollection) this.CompList.GetByID( _CompListId );
            // Key must hold a boxed int, or this cast throws InvalidCastException.
            result = LoadData((int)this.Key, accounts);
            return result;
        }

        private static Result LoadData(int key, IAccountCollection accounts)
        {
            accounts.Address = key;
            Result result = accounts.Load();
            return result;
        }

        public override Result GetDataCount(string key,int[] result)
        {
            Result result1 = Result.Success;

            try
            {
                IAccountCollection accounts	= NewComponent<IAccountCollection>();

                result1 = LoadData(int.Parse(key), accounts);

                // The count's Result is merged with the load's Result, so a failure in either one
                // is reported. The caller must pass an array of at least one element to receive
                // the count.
                result1 += accounts.TryGetTotalCount(true, out result[0]);
            }
            catch (Exception exc)
            {
                // Any exception, including a FormatException from int.Parse on a non-numeric key,
                // is returned as an Exception-severity Result with code -1 instead of propagating.
                result1 = new Result(-1L, ResultSeverity.Exception, exc);
            }

            return result1;
        }
    }
}
