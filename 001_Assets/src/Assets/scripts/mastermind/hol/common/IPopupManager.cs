/*
 * Declares the popup layer: loading popups by Popups value, optionally reusing one that exists,
 * and overlays by type; dismissing one, all, or the most recent; and events plus dismiss callbacks
 * for listeners. Input is turned off and on by string token, and GetNextDepth gives the depth for
 * the next popup.
 */
using System;
using mastermind.hol.equipment;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using Assets.scripts.mastermind.UI;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.common
{
	public interface IPopupManager
	{
		void AddDismissCallback(Action callback);
		void DisableInput(string token);
		void DismissAllPopups();
		void DismissPopup<T>() where T : PopupView;
		void DismissPopup(Type t);
		void EnableInput(string token);
		int GetNextDepth();
		GameObject GetPopupContainer();
		void HideOverlay<T>() where T : Component, IOverlay;
		bool InputEnabled { get; }
		void LoadEquipmentPopup(PlayerEquipment baseEquipment, PlayerEquipment newEquipment = null, EquipmentViewConfig equipmentViewConfig = null);
		bool LoadIntroPopup(string introCode, int maxNumSessions, int maxPerSession);
		void LoadItemPopup(IStaticItem staticItem);
		void LoadMaterialPopup(PlayerItem material);
		T LoadOverlay<T>() where T : Component, IOverlay;
		T LoadPopup<T>(Popups ePopup, bool reuseIfExists = false) where T : PopupView;
		GameObject LoadPopup(Popups ePopup, bool reuseIfExists = false);
		event PopupEventHandler OverlayLoaded;
		event PopupEventHandler PopupLoaded;
		void RemoveDismissCallback(Action callback);
		bool TryCloseLastPopup();
	}
}
