/*
 * Shows escrow accounts held by a contact. InitViewEx registers an escrow account collection under
 * "Escrow", InitialLoad fills it by the stored key, and GetDataCount runs the same load on a fresh
 * collection to read its total. The load first resolves the contact to its ultimate primary
 * duplicate. It then matches accounts whose holder is that identity or has it as primary
 * duplicate.
 */
using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using Resources = Welririx.Resources;

namespace Welririx.Core.Browser
{
    /// <summary>
    /// Escrow Applet to display related Escrow records in Browser Contact Header
    /// </summary>
    public class ContactEscrowAccountApplet : BrowserChildAppletBase
    {
        private static readonly string _CompListId = @"Escrow"; 

        protected override string PageUrl
        {
            get { return PagePath + @"/ChildApplets/ContactEscrowAccount.ascx"; }
        }

        public override Result InitViewEx(object key, string uccid)
        {
            CompList.Add(@"Welririx.Resources.EscrowAccountCollection", _CompListId);
            return base.InitViewEx(key, uccid);
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;


            Resources.IEscrowAccountCollection escrows = (Resources.IEscrowAccountCollection)CompList.GetByID(_CompListId);

            result = LoadData((int)Key, escrows);

            return result;
        }

        private static Result LoadData(int key, Resources.IEscrowAccountCollection Escrows)
        {
            Result result = Result.Success;

            // The identity component is created with the collection's own UserInfo, since this
            // static method cannot reach the applet's instance members.
            Resources.IContactIdentity originalContactIdentity = (Resources.IContactIdentity)ServerApplication.NewComponent(@"Welririx.Resources.ContactIdentity", Escrows.UserInfo);
            originalContactIdentity.IdentityKey = key;
            result += originalContactIdentity.LoadByKey();

            //Filter collection must retrieve the identitykey in a specific primary duplicate hierarchy
            //as escrow records are lnked only to the primary duplicate..
            int IdentityKey = originalContactIdentity.UltimatePrimaryDuplicate.IdentityKey;

            // Build the filter collection
            DBOperativeCollection filter = new DBOperativeCollection();
            filter.Add(new IDOperativeByCommonID(@"Resources", @"EscrowAccount.AccountHolder.Identity", IdentityKey));
            filter.Add(new IDOperativeByCommonID(@"Resources", @"EscrowAccount.AccountHolder.Identity.PrimaryDuplicate", IdentityKey));

            // The two holder conditions are joined by Or, e.g. ultimate key 2 matches accounts
            // held by identity 2 or by any identity whose PrimaryDuplicate is 2.
            IDOpNestCollection dbfilter = new IDOpNestCollection(filter, Concatinator.Or, Concatinator.None);
            filter = new DBOperativeCollection();
            filter.Add(dbfilter);

            // Plain assignment means the returned Result reflects only the escrow load, not the
            // identity lookup above.
            result = Escrows.Load(filter);

            return result;
        }

        public virtual Result OnGridZoom(int key)
        {
            Result result = Result.Success;
            
            //Open the Escrow Home Applet with the selected record key
            result = OpenApplet(@"Welririx.Resources.Escrow.EscrowInformationViewerApplet", key);
            
            return result;
        }

        public override Result GetDataCount(string key, int[] result)
        {
            Result res = Result.Success;

            try
            {
                // Same load as the grid but on a new collection; a bad key or a load exception
                // becomes an error Result with code -1, leaving result[0] unwritten.
                Resources.IEscrowAccountCollection escrows = NewComponent<Resources.IEscrowAccountCollection>();
                res = LoadData(int.Parse(key), escrows);
                escrows.TryGetTotalCount(true, out result[0]);
                
            }
            catch (Exception ex)
            {
                res = new Result(-1L, ResultSeverity.Error, ex);
            }
            return res;
        }

    }
}
