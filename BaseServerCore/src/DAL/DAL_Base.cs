/*
 * Base for data-access classes: each object carries an instance ID and a verified requester token,
 * and all subclasses share one static SQLite database handle.
 */
using SharedClasses.RestTransportObjects.APIv1.User.Token;
using SharedClasses.Database;
namespace BaseServer.Core.DAL
{
    public abstract class DAL_Base
    {
        protected DAL_Base()
        {
        }
        public string InstanceID { get; set; }
        public VerifiedAuthenticationToken RequestingUserAuthToken { get; set; }
        protected static IDB DB = ServerSingleton.Instance.GetDBProvider(DatabaseList.SQLite);
    }
}
