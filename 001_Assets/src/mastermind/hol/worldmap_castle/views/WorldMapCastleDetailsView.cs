/*
 * Overlay panel for one castle on the world map, and it has two layouts. The owner/guild layout is
 * used when the castle belongs to the player, or to the player's guild in a guild conquest. It
 * shows reward rates and a cluster bonus. The enemy layout shows the entry cost, the defender's
 * power scaled by the affix, and a difficulty colour. Populate stores the castle and its location
 * before positioning. MapPosition and NodeBounds read that stored state when PositionOverlay runs
 * at the end.
 */
using System;
using System.Linq;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.castles;
using mastermind.hol.gamedata.models.dungeon;
using UnityEngine;
using mastermind.core.util;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.goal;
using strange.extensions.signal.impl;

namespace mastermind.hol.worldmap_castle.views
{
    public class WorldMapCastleDetailsView : WorldMapOverlayView
    {
        [SerializeField] public GameObject EnemyContainer;
        [SerializeField] public GameObject AllyContainer;
        [SerializeField] public UIButton ViewOpponentButton;
        [SerializeField] public UILabel CostLabel;
        [SerializeField] public UILabel PowerLabel;
        [SerializeField] public UITable RewardsTable;
        [SerializeField] public UILabel RewardLabel;
        [SerializeField] public RewardIconLabelView RewardIconLabelView;
        [SerializeField] public UILabel GuildBonusRewardLabel;
        [SerializeField] public RewardIconLabelView GuildBonusRewardIconLabelView;
        [SerializeField] public UIButton EnterButton;
        /// <summary>
        /// These three fields are set by Populate. They must be set before MapPosition is read,
        /// because it dereferences WorldLocation.
        /// </summary>
        internal KohCastle Castle;
        internal IStaticKoh StaticKoh;
        internal IStaticWorldLocation WorldLocation;

        protected override MMVector3 MapPosition
        {
            get
            {
                return WorldLocation.Position;
            }
        }

        /// <summary>
        /// The bounds depend on which layout is active: 30 by 30 for the enemy layout, and 30 by 5
        /// when the ally container is shown. Populate sets the containers before it calls
        /// PositionOverlay, so the bounds match the current layout.
        /// </summary>
        protected override Rect NodeBounds
        {
            get
            {
                var b = new Rect(0, 0, 30, 30);
                if (AllyContainer.activeSelf)
                {
                    b = new Rect(0, 0, 30, 5);
                }

                return b;
            }
        }
        public void Populate(KohCastle castle, IStaticWorldLocation worldLocation, int clusterCount, IStaticKoh staticKoh, IStaticKohAffix staticKohAffix)
        {
            Castle = castle;
            StaticKoh = staticKoh;
            WorldLocation = worldLocation;

            // Ownership is decided by matching the castle's PlayerId with the local player's id.
            var isPlayerOwner = castle.PlayerId == RemoteDataModel.Instance.Player.Id;
            // Guild ownership counts only when the player does not own the castle, the castle type
            // is ConquestOfTheGuilds, the player has a guild, and the castle's GuildId matches
            // that guild.
            var ownedByGuild = !isPlayerOwner && StaticKoh.Type == CastleType.ConquestOfTheGuilds && RemoteDataModel.Instance.Guild != null && castle.GuildId == RemoteDataModel.Instance.Guild.Id;
            if (isPlayerOwner || ownedByGuild)
            {
                EnemyContainer.SetActive(false);
                AllyContainer.SetActive(true);
                GuildBonusRewardLabel.gameObject.SetActive(true);

                if (ownedByGuild)
                {
                    RewardLabel.SetKey("CASTLE_GUILDMATE_REWARD_LABEL");
                    // The label shows clusterCount - 1, so the castle itself is not counted. For
                    // example, a cluster of 4 shows 3.
                    GuildBonusRewardLabel.SetKey("CASTLE_GUILDMATE_CLUSTER_BONUS_REWARD_LABEL", NumberFormatter.Format(clusterCount-1));
                }
                else
                {
                    RewardLabel.SetKey("CASTLE_REWARD_RATE_LABEL");
                    // For the player's own castle, the bonus text depends on the castle type.
                    // Guild conquest uses the guild cluster key; every other type uses the plain
                    // cluster key.
                    GuildBonusRewardLabel.SetKey(StaticKoh.Type == CastleType.ConquestOfTheGuilds ? "CASTLE_GUILD_CLUSTER_BONUS_REWARD_LABEL" : "CASTLE_CLUSTER_BONUS_REWARD_LABEL", NumberFormatter.Format(clusterCount-1));
                }

                var rewardsList = Castle.StaticKohCastle.CurrencyRewardsPerMinute;
                if (rewardsList != null)
                {
                    // Only the first currency entry is shown. Any other entries in the list are
                    // not displayed.
                    var initialReward = rewardsList.First().Amount;
                    RewardIconLabelView.Populate(rewardsList.First().Type, initialReward);
                    RewardIconLabelView.RewardLabel.SetKey("CASTLE_REWARD_PER_MIN", NumberFormatter.Format(initialReward));

                    // The bonus is first reward × ClusterBonus × (clusterCount − 1), rounded down.
                    // For example, 10 per minute × 0.1 × (4 − 1) = 3.0 gives 3. A lone castle
                    // (clusterCount 1) gives 0.
                    var guildBonusReward = Mathf.FloorToInt(initialReward * castle.StaticKohCastle.ClusterBonus * (clusterCount - 1));
                    GuildBonusRewardIconLabelView.Populate(rewardsList.First().Type, guildBonusReward);
                    GuildBonusRewardIconLabelView.RewardLabel.SetKey("CASTLE_REWARD_PER_MIN", NumberFormatter.Format(guildBonusReward));
                }
            }
            else
            {
                EnemyContainer.SetActive(true);
                AllyContainer.SetActive(false);
                GuildBonusRewardLabel.gameObject.SetActive(false);

                // The entry cost comes from the tutorial dungeon for ConquestOfTheEmpire, and from
                // the normal castle-battle dungeon for every other type.
                var dungeonType = StaticKoh.Type == CastleType.ConquestOfTheEmpire ? DungeonType.KohCastleBattleTutorial : DungeonType.KohCastleBattle;
                // The types are compared as ints, and the first dungeon found is used. If there is
                // no match, the cost label keeps its previous text.
                var staticDungeon = StaticDataModel.Instance.GetWhere<IStaticDungeon>(x => (int)x.Type == (int)dungeonType).FirstOrDefault();
                if (staticDungeon != null)
                {
                    CostLabel.text = NumberFormatter.Format(staticDungeon.KohEnergyCost.Value);
                }

                // With no affix the scalar is 1.0, so the power is shown unscaled.
                var powerScalar = staticKohAffix != null ? staticKohAffix.DefenderPowerScalar : 1.0f;
                var currentPlayerPower = RemoteDataModel.Instance.GetPlayerPower();
                var castleTeamPower = Castle.TeamPower;
                // The displayed power is TeamPower × scalar, rounded. For example, 1000 × 1.25
                // shows 1250.
                PowerLabel.text = NumberFormatter.Format(MathUtil.Round(castleTeamPower * powerScalar, MidpointRounding.ToEven));
                // The difficulty style compares the player's power with the castle's team power
                // before scaling.
                PowerLabel.GetComponent<MMStyledComponent>().LabelStyle = (HolLabelStyle.DifficultyLabelStyle(currentPlayerPower, castleTeamPower));
                RewardLabel.SetKey("CASTLE_REWARD_RATE_LABEL");

                var rewardsList = Castle.StaticKohCastle.CurrencyRewardsPerMinute;
                if (rewardsList != null)
                {
                    var initialReward = rewardsList.First().Amount;
                    RewardIconLabelView.Populate(rewardsList.First().Type, initialReward);
                    RewardIconLabelView.RewardLabel.SetKey("CASTLE_REWARD_PER_MIN", NumberFormatter.Format(initialReward));
                }
            }
            // Enter is shown only while the king-of-the-hill event reports itself active. This
            // check runs for both layouts.
            EnterButton.gameObject.SetActive(staticKoh.IsActive());
            // This runs after the labels and visibility change, so the table is laid out for the
            // final content. The overlay is then placed with the bounds of the current layout.
            RewardsTable.Reposition();
            PositionOverlay();
        }
    }
}
