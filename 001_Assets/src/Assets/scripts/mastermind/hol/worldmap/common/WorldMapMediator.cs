using UnityEngine;
using strange.extensions.mediation.impl;
using mastermind.hol.main;
using Assets.scripts.mastermind.hol.util;
using mastermind.hol.gamedata.models.property;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
    /// <summary>
    /// Base for map elements that fade in or out on WorldMapToggleNodesSignal.
    /// </summary>
    public abstract class WorldMapMediator : Mediator
	{
		[Inject]
		public WorldMapToggleNodesSignal WorldMapToggleNodesSignal { get; set; }
		
		//destination to toggle visibility state by.
		protected abstract GameObject ViewGameObject { get; }
		
		// If we want to update any additional elements, we need to return a GO here.
		// Example: World Map Village/Dungeon Marker has a custom vignette as well as a map marker
		protected virtual GameObject ViewVignette { get { return null; } }

		/// <summary>
		/// Starts visible, so a first toggle to true does nothing.
		/// </summary>
		private bool _visible = true;

		public override void OnRegister()
		{
			base.OnRegister();

			WorldMapToggleNodesSignal.AddListener( OnToggleNodes );
		}

		public override void OnRemove()
		{
			// The listener is removed before the base teardown.
			WorldMapToggleNodesSignal.RemoveListener( OnToggleNodes );
			
			base.OnRemove();
		}

		private void OnToggleNodes(bool visible)
		{
			if( ViewGameObject == null )
			{
				return;
			}

			//fading visiblility state off or on
			if (visible != _visible)
			{
				_visible = visible;

				if( _visible )
				{
					// Fading in waits for a delay; fading out starts at once.
					TweenUtil.TweenAlpha(ViewGameObject, 1, StaticGameProp.TownNodeFadeInTime, StaticGameProp.TownNodeFadeInDelay);
				}
				else
				{
					TweenUtil.TweenAlpha(ViewGameObject, 0, StaticGameProp.TownNodeFadeOutTime);
				}


				if( ViewVignette != null )
				{
					ViewVignette.SetActive(_visible);
				}
			}
		}
	}
}
