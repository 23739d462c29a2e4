/*
 * Wraps the local player's UserModel with helpers for nick, Elo and resource amounts. Amounts live
 * in ReactiveProperty entries, so subscribers hear each change. A resource the user never had
 * reads as 0 and is created on its first nonzero change.
 */
using Zenject;

namespace zaltanix.corebase.user
{
    public class UserController
    {
        public class UserView
        {
            public UserView( UserModel model )
            {
                Model = model;
            }

            public UserModel Model { get; }
        }

        [ Inject( Id = "localplayer" ) ] private UserModel _model;

        public UserModel Model => _model;
        /// <summary>
        /// A new wrapper is made on each access, over the same model.
        /// </summary>
        public UserView View => new UserView( _model );

        public string GetNick()
        {
            return string.IsNullOrEmpty( Model.nick ) ? "guest" : Model.nick;
        }

        public int GetElo()
        {
            return Model.elo;
        }

        public int GetResourceAmount( string resourceId )
        {
            return resourceId != null && Model.resources.TryGetValue( resourceId, out ReactiveProperty< int > amount ) ? amount.Value : 0;
        }

        public void SpendResource( string resourceId, int amount )
        {
            AddResourceAmount( resourceId, -amount );
        }

        public void AddResourceAmount( string resourceId, int amount )
        {
            // Null or empty ids and zero amounts return early, so they never create an entry;
            // SpendResource passes its amount here negated.
            if( string.IsNullOrEmpty( resourceId ) || amount == 0 )
                return;
            if( !Model.resources.TryGetValue( resourceId, out ReactiveProperty< int > current ) )
                Model.resources[ resourceId ] = current = new ReactiveProperty< int >();
            current.Value += amount;
        }

        public void UnSubscribeLocalAll()
        {
            // Drops the subscribers of every resource; the entries and their amounts stay.
            foreach( ReactiveProperty< int > amount in Model.resources.Values )
                amount.UnsubscribeAll();
        }
    }
}
