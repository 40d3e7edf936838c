/*
 * Shows one world-map marker for a group of limited-time dungeons, and the marker follows only the
 * group's first dungeon. Populate stores the group and location, fills the name, time-left and
 * new-badge widgets, then calls RefreshState. RefreshState works out whether a purchasable dungeon
 * is locked, builds and loads the marker sprite, and shows or hides the buy badge and event text.
 * MapPosition reads the location stored by Populate, so Populate has to run before the base view
 * asks for a position.
 */
namespace Assets.scripts.mastermind.hol.worldmap_limited.views
{
    using global::mastermind.core.util;
    using global::mastermind.hol.gamedata.models;
    using global::mastermind.hol.gamedata.models.dungeon;
    using global::mastermind.hol.gamedata.models.notifications;
    using global::mastermind.hol.gamedata.models.property;
    using Assets.scripts.mastermind.hol.common;
    using Assets.scripts.mastermind.hol.worldmap.common;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class WorldMapLimitedNodeView : WorldMapNodeView
    {
        [SerializeField]
        public UILabel TimeLeftLabel = null;

        [SerializeField]
        public UILabel EventTextLabel = null;

        [SerializeField]
        public GameObject NewLabel = null;

        [SerializeField]
        public GameObject BuyLabel = null;

        [SerializeField]
        public UITable LabelTable = null;

        /// <summary>
        /// First entry of DungeonGroup, or null when the group is null or empty; RefreshState
        /// returns early while it is null.
        /// </summary>
        internal IStaticDungeon FirstDungeon;

        internal List<IStaticDungeon> DungeonGroup { get; set; }

        internal IStaticWorldLocation WorldLocation { get; set; }

        internal bool IsLocked { get; set; }

        public void Populate(List<IStaticDungeon> dungeonGroup, IStaticWorldLocation worldLocation)
        {
            this.DungeonGroup = dungeonGroup;
            this.WorldLocation = worldLocation;
            this.FirstDungeon = dungeonGroup?.FirstOrDefault();

            // An empty or null group only logs an error, so the labels keep their previous content
            // and RefreshState is not called.
            if (this.FirstDungeon == null)
            {
                Logger.Error("Tried to populate an empty or null dungeon group");
            }
            else
            {
                this.Label.SetKey(this.FirstDungeon.DisplayName);
                this.TimeLeftLabel.text = this.FirstDungeon.GetTimeRemaining();
                // Hidden here; only RefreshState turns it back on, and only for a locked dungeon.
                this.BuyLabel.gameObject.SetActive(false);

                this.NewLabel.SetActive(InAppNotificationManager.FightNewLimitedDungeons.IsNew(this.FirstDungeon));
                this.RefreshState();
            }
        }

        protected override float OrthographicSizeForMarker
        {
            get
            {
                return StaticGameProp.WorldMapLimitedOrthographicSizeForMarker;
            }
        }

        protected override void RefreshState()
        {
            if (this.FirstDungeon == null)
            {
                return;
            }

            var spriteName = this.FirstDungeon.WorldIcon;

            // A dungeon that is neither a guild-purchase nor a player-purchase dungeon is never
            // locked.
            this.IsLocked = false;

            if (this.FirstDungeon.IsGuildPurchaseDungeon)
            {
                var remotePurchase = RemoteDataModel.Instance.GuildStore == null ? null : RemoteDataModel.Instance.GuildStore.PurchaseDungeonInfo;

                // Locked unless the guild store has purchase info for this same group id and that
                // purchase is active; a missing guild store also counts as locked.
                this.IsLocked = remotePurchase == null ||
                                remotePurchase.GroupId != this.FirstDungeon.GroupId ||
                                !remotePurchase.IsActive();
            }
            else if (this.FirstDungeon.IsPlayerPurchaseDungeon)
            {
                var remotePurchase = RemoteDataModel.Instance.PlayerDungeonList.PurchaseDungeonInfo;

                this.IsLocked = remotePurchase == null ||
                                remotePurchase.GroupId != this.FirstDungeon.GroupId ||
                                !remotePurchase.IsActive();
            }

            if (this.IsLocked)
            {
                // Suffixes build the sprite name, so world icon "A" that is locked and selected
                // loads "A_locked_selected".
                spriteName += "_locked";

                this.BuyLabel.SetActive(true);
                this.NewLabel.SetActive(false);
            }

            if (this.FirstDungeon.WorldIcon != null)
            {
                spriteName += this.Selected ? "_selected" : string.Empty;

                AtlasLoader.Instance.LoadAtlasForSprite(spriteName, (UIAtlas atlas) =>
                {
                    // The atlas arrives in a callback, so the marker sprite is checked again
                    // before it is assigned.
                    if (this.MarkerSprite != null)
                    {
                        this.MarkerSprite.atlas = atlas;
                        this.MarkerSprite.spriteName = spriteName;
                    }
                });
            }
            // Event text appears only for an unlocked dungeon with a non-null text; otherwise the
            // key is empty and the next line hides the label.
            this.EventTextLabel.SetKey(!this.IsLocked && this.FirstDungeon.MapEventText.Value != null ? this.FirstDungeon.MapEventText.Value : string.Empty);
            this.EventTextLabel.gameObject.SetActive(!string.IsNullOrEmpty(this.EventTextLabel.text));

            // Badges and the event label were toggled above, so the table is laid out again.
            this.LabelTable.Reposition();
        }

        protected override MMVector3? MapPosition
        {
            get { return this.WorldLocation.Position; }
        }
    }
}
