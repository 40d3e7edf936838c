using System.Collections.Generic;
using System.Linq;
using ProtoBuf;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.goal;

namespace mastermind.hol.gamedata.models.iap
{
    /// <summary>
    /// An in-app purchase offer: its store product, what it grants, and when it is offered.
    /// </summary>
    [ProtoContract]
    public class StaticIap : StaticLimitedModel, IStaticIap
    {
        [ProtoMember(1)]
        public string ProductId { get; set; }

        [ProtoMember(2)]
        public string Icon { get; set; }

        [ProtoMember(3)]
        public int DisplayOrder { get; set; }

        [ProtoMember(4)]
        public List<StaticCurrencyRewardsRef> CurrencyRewards { get; set; }

        [ProtoMember(5)]
        public List<StaticCurrencyRewardsRef> DisplayBaseCurrencyReward { get; set; }

        [ProtoMember(6)]
        public int LootCategoryGroupId { get; set; }

        /// <summary>
        /// The offers on sale now, in display order.
        /// </summary>
        public static List<IStaticIap> GetActiveIaps()
        {
            return StaticDataModel.Instance.GetAllActive<IStaticIap>(x => true).OrderBy(x => x.DisplayOrder).ToList();
        }
    }
}
