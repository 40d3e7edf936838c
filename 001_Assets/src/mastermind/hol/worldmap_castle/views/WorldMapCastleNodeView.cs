/*
 * Draws one castle marker on the world map. It shows a name label, a health bar whose colour says
 * whether the castle is friendly, an enemy or an NPC, and a pulsing fighting icon while the castle
 * is under attack. The marker sprite is picked by the same grouping and by selection. Populate
 * must run first: it stores the castle and location that MapPosition and RefreshState read, sets
 * the friendly and NPC flags, and ends by calling RefreshState.
 */
using System;
using UnityEngine;
using mastermind.hol.gamedata.models.castles;
using mastermind.gamedata.models.castles;
using mastermind.hol.gamedata.models.dungeon;
using mastermind.core.util;
using Assets.scripts.mastermind.hol.common.view;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.models;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI;

namespace mastermind.hol.worldmap_castle.views
{
    public class WorldMapCastleNodeView : WorldMapNodeView
    {
#region Constants

        /// <summary>
        /// These suffixes are appended to the castle's world icon name in RefreshState to choose
        /// the marker sprite for each group and selection state.
        /// </summary>
        public const string Ally           = "_ally";
        public const string AllySelected   = "_ally_selected";
        public const string Enemy          = "_enemy";
        public const string EnemySelected  = "_enemy_selected";
        public const string Npc           = "_npc";
        public const string NpcSelected   = "_npc_selected";

#endregion

#region Public Variables

        [SerializeField] public HolProgressBar HealthProgressBar;
        [SerializeField] public UISprite FriendlyProgressBarSprite;
        [SerializeField] public UISprite EnemyProgressBarSprite;
        [SerializeField] public UISprite NpcProgressBarSprite;
        [SerializeField] public UISprite FightingSprite;

        internal KohCastle Castle = null;
        internal IStaticWorldLocation WorldLocation = null;

#endregion

#region Private Variables

        private bool _isFriendly;
        private bool _isNPC;
        private TweenAlpha _tween;

#endregion

        #region implemented abstract members of WorldMapNodeView

        /// <summary>
        /// Reads WorldLocation, so it only has a value after Populate has set it.
        /// </summary>
        protected override Nullable<MMVector3> MapPosition { get { return WorldLocation.Position; } }
        protected override float OrthographicSizeForMarker { get { return StaticGameProp.WorldMapCastleOrthographicSizeForMarker; } }

        #endregion

        #region Public Methods

        public void Populate(KohCastle castle, IStaticWorldLocation worldLocation, mastermind.gamedata.models.castles.CastleType castleType)
        {
            Castle = castle;
            WorldLocation = worldLocation;
            Label.text = Castle.DisplayPlayerName;

            // For a guild castle, friendly means sharing the local player's guild id, which is
            // never the case when the player has no guild. For any other castle type, friendly
            // means the local player owns the castle.
            _isFriendly = castleType == mastermind.gamedata.models.castles.CastleType.Guild
                ? RemoteDataModel.Instance.Guild != null && castle.GuildId == RemoteDataModel.Instance.Guild.Id
                : castle.PlayerId == RemoteDataModel.Instance.Player.Id;

            if (_isFriendly)
            {
                FriendlyProgressBarSprite.gameObject.SetActive(true);
                EnemyProgressBarSprite.gameObject.SetActive(false);
                NpcProgressBarSprite.gameObject.SetActive(false);
                // Exactly one of the three bar sprites is active, and the bar is pointed at that
                // one so SetPercent fills the visible sprite.
                HealthProgressBar.ProgressBar = FriendlyProgressBarSprite;
            }
            else
            {
                // The NPC flag is only computed for unfriendly castles. A friendly castle takes
                // the ally branch in RefreshState before the flag is read.
                _isNPC = Castle.IsNpc();
                FriendlyProgressBarSprite.gameObject.SetActive(false);
                EnemyProgressBarSprite.gameObject.SetActive(!_isNPC);
                NpcProgressBarSprite.gameObject.SetActive(_isNPC);
                HealthProgressBar.ProgressBar = _isNPC ? NpcProgressBarSprite : EnemyProgressBarSprite;
            }

            HealthProgressBar.SetPercent(castle.GetHealthPercent());

            // The fighting icon's active state follows IsUnderAttack, and the pulse only starts
            // when the icon is shown.
            FightingSprite.gameObject.SetActive(castle.IsUnderAttack());
            if (FightingSprite.gameObject.activeSelf)
            {
                TweenAttackSprite();
            }

            RefreshState();
        }

#endregion

#region Private Methods (View)

        /// <summary>
        /// Creates the alpha tween once and makes its finished callback call this method again.
        /// Each later call toggles the tween's direction, so the icon fades back and forth without
        /// end. onFinished is cleared first so that this is the only callback attached.
        /// </summary>
        private void TweenAttackSprite()
        {
            if (_tween == null)
            {
                _tween = TweenUtil.TweenAlpha(FightingSprite.gameObject, 1.0f, 0.6f, 0.35f, 0.0f, UITweener.Method.EaseIn, null);

                _tween.onFinished.Clear();
                _tween.AddOnFinished(TweenAttackSprite);
            }
            else
            {
                _tween.Toggle();
            }
        }
		
		#region implemented abstract members of WorldMapNodeView
		
		protected override void RefreshState()
		{
			Func<string> spriteFunction = () =>
			{
				if (_isFriendly)
				{
					return Selected ? AllySelected : Ally;
				}
				else if (_isNPC)
				{
					return Selected ? NpcSelected : Npc;
				}
				else
				{
					return Selected ? EnemySelected : Enemy;
				}
			};

			// The sprite name is the static castle's world icon plus a suffix. For example, an
			// icon "keep" on a selected enemy castle gives "keep_enemy_selected". The sprite is
			// then loaded through the marker's MMAsyncSprite component.
			var spriteName = Castle.StaticKohCastle.WorldIcon + spriteFunction();
			var asyncSprite = MarkerSprite.GetComponent<MMAsyncSprite>();
			asyncSprite.PopulateAsyncSprite(spriteName);
		}
		
		#endregion
#endregion
    }
}
