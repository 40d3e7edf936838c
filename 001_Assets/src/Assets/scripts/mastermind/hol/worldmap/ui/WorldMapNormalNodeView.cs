/*
 * Draws a normal world map node from its dungeon group. Only the first dungeon is displayed: it
 * sets the label key, the marker sprite and the event text. The map position comes from that
 * dungeon's first world location, or else from its act's label position. RefreshState runs on
 * Populate and on OnEnable, and it returns at once while no group is set.
 */
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.core.util;
using mastermind.hol.gamedata.models.dungeon;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap.ui
{
    public class WorldMapNormalNodeView : WorldMapNodeView
    {
        /// <summary>
        /// These suffixes are appended to the dungeon's WorldIcon to form a sprite name, for
        /// example "icon" plus FlagCompleteSelect gives "icon_completed_selected".
        /// </summary>
        public const string FlagActive = "_active";
        public const string FlagActiveSelect = "_active_selected";
        public const string FlagComplete = "_completed";
        public const string FlagCompleteSelect = "_completed_selected";
        public const string FlagLocked = "_locked";
        public const string FlagLockedSelect = "_locked_selected";

        [SerializeField] public UILabel EventTextLabel;

        internal List<IStaticDungeon> DungeonGroup { get; set; }

        internal IStaticWorldLocation WorldLocation
        {
            get
            {
                // Fallback order: the first dungeon's first world location, then a new location at
                // its act's LabelPosition, then an empty location.
                if (DungeonGroup.Count > 0)
                {
                    if (DungeonGroup[0].WorldLocations.Count > 0)
                    {
                        return DungeonGroup[0].WorldLocations[0];
                    }
                    else if (DungeonGroup[0].Act != null)
                    {
                        return new StaticWorldLocation
                        {
                            Position = DungeonGroup[0].Act.LabelPosition
                        };
                    }
                }

                // Reached for an empty group, or when the first dungeon has no locations and no
                // act.
                return new StaticWorldLocation();
            }
        }

        public void Populate(List<IStaticDungeon> dungeonGroup)
        {
            DungeonGroup = dungeonGroup;
            RefreshState();
        }
        protected void OnEnable()
        {
            // Before Populate, DungeonGroup is null and RefreshState returns without touching the
            // view.
            RefreshState();
        }

        protected override MMVector3? MapPosition
        {
            get { return WorldLocation.Position; }
        }

        protected override void RefreshState()
        {
            IStaticDungeon displayDungeon = DungeonGroup != null ? DungeonGroup.FirstOrDefault() : null;
            if (displayDungeon == null)
                return;

            Label.SetKey(displayDungeon.MapDisplayName);

            string flag;
            // Completion is checked before unlock, so a completed dungeon shows the completed
            // sprite even if it is also unlocked.
            if (displayDungeon.IsCompleted())
            {
                flag = Selected ? FlagCompleteSelect : FlagComplete;
            }
            else if (displayDungeon.IsUnlocked())
            {
                flag = Selected ? FlagActiveSelect : FlagActive;
            }
            else
            {
                // Locked nodes use FlagLocked whether or not they are selected.
                flag = FlagLocked;
            }

            string spriteName = string.Format("{0}{1}", displayDungeon.WorldIcon, flag);
            AtlasLoader.Instance.LoadAtlasForSprite(spriteName, (atlas) =>
            {
                // The atlas is assigned before the sprite name so that the name is looked up in
                // the loaded atlas.
                MarkerSprite.atlas = atlas;
                MarkerSprite.spriteName = spriteName;
            });

            // Event text is shown only for unlocked dungeons whose MapEventText value is non-null.
            // Otherwise the key is empty and the label is hidden.
            string eventText = displayDungeon.IsUnlocked() && displayDungeon.MapEventText.Value != null ? displayDungeon.MapEventText.Value : string.Empty;
            EventTextLabel.SetKey(eventText);
            EventTextLabel.gameObject.SetActive(!string.IsNullOrEmpty(eventText));
        }
    }
}
