/*
 * Spawns floating text prefabs on the popup layer. FloatyTextMapping maps each FloatyTextType to a
 * Resources path. CreateFloatyText loads that prefab, wraps it in a new UIPanel under the popup
 * container at the next popup depth, starts it with Float and places the panel at the given point
 * or at the container's position. A stackable text is placed above the most recent stackable one,
 * tracked in _lastFloatyText, which CleanUpFloatyText clears when that text is destroyed with its
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.item;
using Assets.scripts.mastermind.hol.common;

namespace mastermind.hol.common
{
	[ Serializable ]
	public class FloatyTextMapping
	{
		/// <summary>
		/// Any type missing from this table is logged as a warning and nothing is shown.
		/// </summary>
		public static readonly Dictionary< FloatyTextType, string > Lookup = new Dictionary< FloatyTextType, string >()
		{
			//Battle
			{ FloatyTextType.Battle_CastSkillText, "scenes/common/floaty_text/FloatyText"      },
			{ FloatyTextType.Battle_Crit,          "scenes/common/floaty_text/CriticalFloatyText" },
			{ FloatyTextType.Battle_DamageHealNumbers, "scenes/common/floaty_text/FloatyText"  },
			{ FloatyTextType.Battle_Miss,          "scenes/common/floaty_text/MissFloatyText"  },
			{ FloatyTextType.Battle_Resist,        "scenes/common/floaty_text/ResistFloatyText" },
			{ FloatyTextType.Battle_SkillText,     "scenes/common/floaty_text/SkillFloatyText" },

			//Town
			{ FloatyTextType.UI_EnhanceEquipment,  "scenes/common/floaty_text/EnhanceSuccessFloatyText" },
			{ FloatyTextType.UI_EvolveEquipment,   "scenes/common/floaty_text/FloatyText"             },
			{ FloatyTextType.UI_Salvage,           "scenes/common/floaty_text/FloatyText"             },
			{ FloatyTextType.UI_Currency,          "scenes/common/floaty_text/CurrencyFloatyText" },
			{ FloatyTextType.UI_Experience,        "scenes/common/floaty_text/EnhanceXpFloatyText"     },
			{ FloatyTextType.UI_ItemRewards,       "scenes/common/floaty_text/ItemRewardsFloatyText" },
			{ FloatyTextType.UI_VipActivated,      "scenes/common/floaty_text/VipModeChangedFloatyText" },
		};
	}

	public class FloatyTextManager
	{
		/// <summary>
		/// The latest stackable text; only stackable texts are recorded here.
		/// </summary>
		private static FloatyText _lastFloatyText;

		public static void CreateFloatyText( gamedata.models.goal.CurrencyType currencyType, long amount, UnityEngine.Vector3? parentPosition = null )
		{
			// Positive amounts use the green style and zero or negative amounts the red one; for
			// example, 50 shows "50" in green. Currency texts are always stackable.
			string labelStyle = ( amount > 0 ) ? "popup_content_label_green" : "popup_content_label_red";

			FloatyTextManager.CreateFloatyText( FloatyTextType.UI_Currency, amount.ToString(), labelStyle, CurrencyIconMapping.CurrencyIconName( currencyType ), parentPosition, true );
		}

		public static void CreateFloatyText( FloatyTextType type, string message, UnityEngine.GameObject parent )
		{
			// Uses the parent's world position, with no label style or icon.
			UnityEngine.Vector3? position = parent.transform.position;

			CreateFloatyText( type, message, string.Empty, string.Empty, position );
		}

		public static void CreateFloatyText( FloatyTextType type, string message, string labelStyle = "",
			string icon = "", UnityEngine.Vector3? parentPosition = null, bool stackable = false
		)
		{
			// Without a given position, the text is placed at the popup container's position.
			UnityEngine.Vector3 position = parentPosition.HasValue ? parentPosition.Value : PopupManager.Instance.GetPopupContainer().transform.position;

			// Create the container, ensure it is on the same layer as our container and that it's depth is right.
			if ( !FloatyTextMapping.Lookup.ContainsKey( type ) )
			{
				Logger.Warn( "popup prefab not implemented {0}", type );
				return;
			}

			UnityEngine.GameObject floatyPrefab = UnityEngine.Resources.Load< UnityEngine.GameObject >( FloatyTextMapping.Lookup[ type ] );
			UnityEngine.GameObject popupContainer = PopupManager.Instance.GetPopupContainer();

			// Each text gets its own panel, so its depth is set on its own and destroying the
			// panel removes the text.
			UIPanel container = NGUITools.AddChild< UIPanel >( popupContainer );
			container.name = string.Format( "Floaty_{0}_Container", type );
			container.gameObject.layer = popupContainer.layer;
			container.depth = PopupManager.Instance.GetNextDepth();
			UnityEngine.GameObject floatyText = NGUITools.AddChild( container.gameObject, floatyPrefab );
			FloatyText floaty = floatyText.GetComponent< FloatyText >();
			floaty.Float( message, icon, labelStyle );
			// Only direct children get the layer; deeper descendants keep the layer set in the
			// prefab.
			foreach ( UnityEngine.Transform child in floatyText.transform )
			{
				child.gameObject.layer = popupContainer.layer;
			}

			// Move it.
			if ( stackable )
			{
				float yOffset = 0f;

				if ( _lastFloatyText != null )
				{
					// Places the new text just above the last one. For example, the last at y 2.0,
					// a base y of 1.0 and half-heights of 0.1 and 0.15 give an offset of 1.25, so
					// the new text sits at 2.25 with its bottom touching the last text's top at
					// 2.1.
					yOffset = _lastFloatyText.transform.position.y - position.y +
						NGUIMath.CalculateAbsoluteWidgetBounds( _lastFloatyText.transform ).extents.y +
						NGUIMath.CalculateAbsoluteWidgetBounds( floaty.transform ).extents.y;
				}

				_lastFloatyText = floaty;

				container.transform.position = new UnityEngine.Vector3(
					position.x, position.y + yOffset, container.transform.position.z
				);
			}
			else
			{
				container.transform.position = new UnityEngine.Vector3(
					position.x, position.y, container.transform.position.z
				);
			}
		}

		public static void CleanUpFloatyText( FloatyText floatyText )
		{
			// Cleared so the next stackable text starts at its own base position instead of
			// stacking on a destroyed one.
			if ( _lastFloatyText == floatyText )
			{
				_lastFloatyText = null;
			}
			// Destroys the parent object, which for texts made by CreateFloatyText is the
			// container panel.
			UnityEngine.Object.Destroy( floatyText.transform.parent.gameObject );
		}
	}
}
