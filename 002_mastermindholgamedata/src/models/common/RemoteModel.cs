using System.Runtime.CompilerServices;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.common
{
    /// <summary>
    /// Base of the server's models. A model that is not given a client type reports the
    /// snake_case name of its own class, so it reads back as the same class.
    /// </summary>
    public class RemoteModel : IRemoteModel, IHolModel
    {
        private string _clientType;

        public string ClientType
        {
            get { return _clientType ?? ClientTypeFor(GetType()); }
            set { _clientType = value; }
        }

        /// <summary>
        /// Models with an id of their own override this; otherwise each instance is told apart by
        /// its identity.
        /// </summary>
        [JsonIgnore]
        public virtual string MenuId
        {
            get { return RuntimeHelpers.GetHashCode(this).ToString(); }
        }

        /// <summary>
        /// The client type of a model class: "PlayerHero" gives "player_hero".
        /// </summary>
        public static string ClientTypeFor(System.Type type)
        {
            return mastermind.core.util.StringExtensions.TitleCaseToKey(type.Name);
        }
    }
}
