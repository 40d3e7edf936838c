/*
 * Raid boss world map screen holding the references the mediator uses. Populate gives the list
 * model to the base view and its battles, cast to the generic boss battle type, to the node
 * container. A null model reaches both as null.
 */
using Assets.scripts.mastermind.hol.notifications;
using Assets.scripts.mastermind.hol.worldmap.common;
using Assets.scripts.mastermind.hol.worldmap_personalboss.models;
using Assets.scripts.mastermind.hol.worldmap_raidboss.common;
using Assets.scripts.mastermind.hol.worldmap_raidboss.models;
using Assets.scripts.mastermind.hol.worldmap_raidboss.views;
using System.Linq;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap_raidboss
{
    public class WorldmapRaidbossView : WorldmapBossViewBase
	{
		[SerializeField] public WorldMapCameraView CameraView;
		[SerializeField] public WorldmapRaidbossNodeContainerView NodeView;
		[SerializeField] public UIButton RewardsButton;
		[SerializeField] public InAppNotificationView RewardsNotificationView;
		[SerializeField] public UIButton RankingsButton;
		[SerializeField] public GameObject VignetteTexture;

		public void Populate(IRaidBossListDisplayModel model)
		{
			base.Populate(model);
			// Cast is lazy, so model.Battles is read only when the node container enumerates it.
			NodeView.Populate(model, model == null ? null : model.Battles.Cast<IBossBattleDisplayModel>());
		}
	}
}
