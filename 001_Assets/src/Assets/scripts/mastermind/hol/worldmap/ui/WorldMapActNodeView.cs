/*
 * Displays one act on the world map. Populate stores the act, shows either the enabled or the
 * disabled marker and label according to its unlock state, and fills a rarity row. MapPosition
 * reads the stored act's LabelPosition, so Populate must come first.
 */
using Assets.scripts.mastermind.hol.worldmap.common;
using mastermind.gamedata.util;
using mastermind.core.util;
using mastermind.hol.gamedata.models.dungeon;

namespace Assets.scripts.mastermind.hol.worldmap.ui
{
	public class WorldMapActNodeView : WorldMapNodeView
	{
		[UnityEngine.SerializeField]
		public UILabel LabelDisabled;
		[UnityEngine.SerializeField]
		public UISprite MarkerSpriteDisabled;
		[UnityEngine.SerializeField]
		public UITable RarityTable;
		[UnityEngine.SerializeField]
		public int OrthoSizeForMarker;
		

		public WorldMapActNodeView()
		{
		}

		internal IStaticAct Act { get; set; }

		public void Populate(IStaticAct act)
		{
			Act = act;
			Label.SetKey(act.DisplayName);
			LabelDisabled.SetKey(act.DisplayName);
			if (act.IsUnlocked)
			{
				MarkerSprite.gameObject.SetActive(true);
				Label.gameObject.SetActive(true);
				MarkerSpriteDisabled.gameObject.SetActive(false);
				LabelDisabled.gameObject.SetActive(false);
			}
			else
			{
				MarkerSprite.gameObject.SetActive(false);
				Label.gameObject.SetActive(false);
				MarkerSpriteDisabled.gameObject.SetActive(true);
				LabelDisabled.gameObject.SetActive(true);
			}
			if (RarityTable != null)
			{
				var i = 0;
				// Shows the first RarityId children and hides the rest; with RarityId 3 and five
				// children, three stay active. Reposition then re-lays the table.
				foreach (UnityEngine.Transform child in RarityTable.transform)
				{
					child.gameObject.SetActive(i < Act.RarityId);
					i++;
				}
				RarityTable.Reposition();
			}
		}

		protected override float OrthographicSizeForMarker
		{
			get { return OrthoSizeForMarker; }
		}

		protected override MMVector3? MapPosition
		{
			get
			{
				return Act.LabelPosition;
			}
		}
	}
}
