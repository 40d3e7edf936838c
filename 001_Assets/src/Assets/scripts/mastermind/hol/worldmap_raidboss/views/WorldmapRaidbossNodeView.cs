/*
 * Draws one raid boss battle as a world map marker. Populate stores the model, battle and
 * location, sets the label and marker sprite, and shows a health bar only for the model's active
 * battle. The sprite name is the battle's icon plus a suffix for the locked and selected states,
 * and its atlas is loaded asynchronously.
 */
using System;
using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.hol.common.view;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using mastermind.core.util;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.hol.gamedata.models.property;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss.views
{
    public class WorldmapRaidbossNodeView : WorldMapNodeView
    {
        [SerializeField]
        public UILabel ProgressBarLabel;
        [SerializeField]
        public HolProgressBar ProgressBar;

        internal IBossBattleDisplayModel Battle;
        internal IBossListDisplayModel Model;
        internal IStaticWorldLocation WorldLocation;

        public void Populate(IBossListDisplayModel model, IBossBattleDisplayModel battle, IStaticWorldLocation worldLocation)
        {
            Battle = battle;
            Model = model;
            WorldLocation = worldLocation;
            Label.SetKey(battle.DisplayName);
            RefreshState();

            if (model.ActiveBattle == battle)
            {
                ProgressBar.gameObject.SetActive(true);
                // Damage is truncated to an int. For example, total 1000 and damage 250.7 give
                // current 750, a bar of 0.75 and the label "750 / 1000".
                int totalHealth = battle.TotalHealth;
                int currentHealth = totalHealth - (int)battle.Damage;
                // The cast makes this float division. Integer division would give 0 for any partly
                // damaged boss.
                ProgressBar.SetPercent((float)currentHealth / totalHealth);
                ProgressBarLabel.text = String.Format("{0} / {1}", currentHealth, totalHealth);
            }
            else
            {
                ProgressBar.gameObject.SetActive(false);
            }
        }

        protected override float OrthographicSizeForMarker
        {
            get { return StaticGameProp.WorldMapRaidbossOrthographicSizeForMarker; }
        }

        protected override void RefreshState()
        {
            Func<string> StateFunc = () =>
            {
                // A battle is locked when it is neither complete nor active. The suffixes are
                // "_locked", "_locked_selected", "_selected", or none.
                if (!Battle.IsComplete && Model.ActiveBattle != Battle)
                {
                    return Selected ? "_locked_selected" : "_locked";
                }
                return Selected ? "_selected" : string.Empty;
            };

            // With a null icon, the marker sprite keeps its current atlas and name.
            if (Battle.Icon != null)
            {
                var iconName = Battle.Icon + StateFunc();
                AtlasLoader.Instance.LoadAtlasForSprite(iconName, (atlas) =>
                {
                    // The callback can arrive after the view is destroyed. Unity's null comparison
                    // then skips the assignment.
                    if (this != null && MarkerSprite != null)
                    {
                        MarkerSprite.atlas = atlas;
                        MarkerSprite.spriteName = iconName;
                    }
                });
            }
        }

        protected override MMVector3? MapPosition
        {
            get { return WorldLocation.Position; }
        }
    }
}
