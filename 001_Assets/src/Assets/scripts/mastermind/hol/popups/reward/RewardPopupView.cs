/*
 * Fills and animates the reward popup for one battle result at a time. ShowReward, ShowDefeat and
 * ShowDefeatPvp all begin with Show, which stores the game mode and defeat flag, picks the buttons
 * and empties both tables, so the view can be shown again for a new result. ShowReward then turns
 * earned equipment and items into CrateReward entries and starts the Reveal coroutine. Crate taps,
 * effects and the close choice reach the outside through the four internal signals.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.hol.battle.model;
using Assets.scripts.mastermind.hol.replaykit;
using Assets.scripts.mastermind.hol.util;
using Assets.scripts.mastermind.UI;
using mastermind.core.util;
using mastermind.gamedata.models.common;
using mastermind.hol.battlesim.model;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.gamedata.models.item;
using mastermind.hol.gamedata.models.property;
using mastermind.UI;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.popups.reward
{
	/// <summary>
	/// The end-of-fight and reward popup: a title and description, the currencies earned counting
	/// up, one crate per earned item or equipment opened one after another, and for fights the
	/// damage dealt. After a defeat it offers continue, quit and upgrade instead of close.
	/// </summary>
	public class RewardPopupView : PopupView
	{
		[SerializeField] public UILabel TitleLabel;
		[SerializeField] public UILabel DescriptionLabel;
		[SerializeField] public UIButton HeaderInfoButton;
		[SerializeField] public UIButton ShareReplayButton;
		[SerializeField] public UITable CurrencyTable;
		[SerializeField] public RewardLabel CurrencyLabelPrefab;
		[SerializeField] public UITable CrateTable;
		[SerializeField] public RewardCrateView CrateViewPrefab;
		[SerializeField] public RewardPopupDamageView DamageView;
		[SerializeField] public UIButton ContinueButton;
		[SerializeField] public UIButton QuitButton;
		[SerializeField] public UIButton UpgradeButton;

		/// <summary>
		/// Reveal forwards each crate's tap and effect signals into these, so listeners subscribe
		/// once here rather than to crate views that Show destroys between results.
		/// </summary>
		internal Signal<PlayerEquipment> RewardSelectedSignal = new Signal<PlayerEquipment>();
		internal Signal<PlayerItem> RewardItemSelectedSignal = new Signal<PlayerItem>();
		internal Signal<RewardPopupCloseAction> CloseSelectedSignal = new Signal<RewardPopupCloseAction>();
		internal Signal<int, UIFxConfig> PlayUiVfxSignal = new Signal<int, UIFxConfig>();

		/// <summary>
		/// Set by Show; a null mode hides the header info, replay share and upgrade buttons and
		/// turns off the damage display.
		/// </summary>
		public IGameMode GameMode { get; private set; }

		/// <summary>
		/// True only after ShowDefeat; ShowDefeatPvp passes false, so a lost PvP fight keeps the
		/// close button and sends Close or UpgradeFromClose.
		/// </summary>
		private bool _isDefeat;
		/// <summary>
		/// Crate views in reveal order, cleared in Show together with the table children;
		/// OnCloseTapped checks them for any still closed.
		/// </summary>
		private readonly List<RewardCrateView> _crateViews = new List<RewardCrateView>();

		/// <summary>
		/// Handlers are added here and removed in OnDisable, so each enable and disable pair leaves
		/// no button handler behind.
		/// </summary>
		protected override void OnEnable()
		{
			base.OnEnable();
			EventDelegate.Add(ContinueButton.onClick, OnContinueTapped);
			EventDelegate.Add(QuitButton.onClick, OnQuitTapped);
			EventDelegate.Add(UpgradeButton.onClick, OnUpgradeTapped);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			EventDelegate.Remove(ContinueButton.onClick, OnContinueTapped);
			EventDelegate.Remove(QuitButton.onClick, OnQuitTapped);
			EventDelegate.Remove(UpgradeButton.onClick, OnUpgradeTapped);
		}

		/// <summary>
		/// flashInfo must not be null, but each of its lists may be.
		/// </summary>
		public void ShowReward(string title, string description, FlashInfo flashInfo, IGameMode gameMode, IBattleModel battleModel)
		{
			Show(title, description, gameMode, false);
			// Damage is shown only for a fight against enemies whose health is tracked (boss fights).
			bool showDamage = gameMode != null && battleModel != null && battleModel.NonPlayerCharacters.Any(x => x.BattleHeroConfig.TrackHealth);
			DamageView.gameObject.SetActive(true);
			DamageView.Populate(showDamage ? battleModel : null);

			List<CrateReward> crates = new List<CrateReward>();
			if (flashInfo.EquipmentEarned != null)
			{
				foreach (EquipmentEarned earned in flashInfo.EquipmentEarned)
				{
					// An earned piece missing from the player's equipment list gets no crate at
					// all.
					PlayerEquipment playerEquipment = RemoteDataModel.Instance.PlayerEquipmentList.GetEquipments(x => x.UniqueId == earned.EquipmentUniqueId).FirstOrDefault();
					// A duplicate's crate shows the salvaged kind, then the items its salvage granted or,
					// when it granted none, the owned piece.
					if (playerEquipment != null)
					{
						// An empty salvage list counts as none, so the crate shows the owned
						// piece.
						bool salvageItems = earned.SalvageItems != null && earned.SalvageItems.Count > 0;
						// SalvagedFromEquipment is set whenever a salvage list exists, even an
						// empty one, which is the granted-none case above; every equipment crate
						// has quantity 1.
						crates.Add(new CrateReward
						{
							CrateIcon = playerEquipment.StaticEquipment.CrateIcon,
							RewardEquipment = salvageItems ? null : playerEquipment,
							RewardItem = salvageItems ? earned.SalvageItems.Select(x => new PlayerItem { StaticId = x.StaticItemId, Quantity = x.Quantity }).ToList() : null,
							SalvagedFromEquipment = earned.SalvageItems != null ? playerEquipment.StaticEquipment : null,
							Quantity = 1
						});
					}
				}
			}
			if (flashInfo.ItemsEarned != null)
			{
				foreach (ItemEarned earned in flashInfo.ItemsEarned)
				{
					PlayerItem playerItem = new PlayerItem { StaticId = earned.StaticItemId, Quantity = earned.Quantity };
					// One crate per earned entry, carrying its quantity: 3 of one item make one
					// crate with Quantity 3, not three crates.
					crates.Add(new CrateReward { CrateIcon = earned.StaticItem.DisplayIcon, RewardItem = new List<PlayerItem> { playerItem }, Quantity = earned.Quantity });
				}
			}
			// A null currency list becomes empty so Reveal can loop without checks; starting
			// Reveal on this view lets OnCloseTapped stop it.
			StartCoroutine(Reveal(flashInfo.CurrencyEarned ?? new List<CurrencyEarned>(), crates));
		}

		public void ShowDefeat(IGameMode gameMode)
		{
			// Shows no currencies, crates or damage; with the close button hidden, continue, quit
			// and, given a game mode, upgrade remain.
			Show("REWARD_DEFEAT_TITLE", string.Empty, gameMode, true);
			DamageView.gameObject.SetActive(false);
		}

		/// <summary>
		/// A lost PvP fight: the opponent's name and the trophies lost.
		/// </summary>
		public void ShowDefeatPvp(string opponentPlayerName, long trophyDiff, IGameMode gameMode)
		{
			Show("REWARD_DEFEAT_TITLE", opponentPlayerName, gameMode, false);
			DamageView.gameObject.SetActive(false);
			// The trophy change is set at once rather than counted up, so the table is
			// repositioned here and not in Reveal.
			RewardLabel trophies = AddCurrencyLabel();
			trophies.Label.text = trophyDiff.Format();
			CurrencyTable.Reposition();
		}

		private void Show(string title, string description, IGameMode gameMode, bool isDefeat)
		{
			GameMode = gameMode;
			_isDefeat = isDefeat;
			TitleLabel.SetKey(title);
			DescriptionLabel.SetKey(description ?? string.Empty);
			HeaderInfoButton.gameObject.SetActive(gameMode != null && gameMode.OpponentPlayerId != null);
			ShareReplayButton.gameObject.SetActive(gameMode != null && MMReplayKitBridge.Instance != null && MMReplayKitBridge.Instance.IsReplayKitAvailable());
			ContinueButton.gameObject.SetActive(isDefeat);
			QuitButton.gameObject.SetActive(isDefeat);
			UpgradeButton.gameObject.SetActive(gameMode != null);
			if (CloseButton != null)
			{
				CloseButton.gameObject.SetActive(!isDefeat);
			}

			WidgetUtil.ClearChildren(CurrencyTable.gameObject);
			WidgetUtil.ClearChildren(CrateTable.gameObject);
			_crateViews.Clear();
		}

		private RewardLabel AddCurrencyLabel()
		{
			// The clone is activated in case the prefab is inactive; callers reposition the table
			// afterwards.
			RewardLabel label = NGUITools.AddChild(CurrencyTable.gameObject, CurrencyLabelPrefab.gameObject).GetComponent<RewardLabel>();
			label.gameObject.SetActive(true);
			return label;
		}

		/// <summary>
		/// Counts every currency up at once, then opens the crates one after another.
		/// </summary>
		private IEnumerator Reveal(List<CurrencyEarned> currencies, List<CrateReward> crates)
		{
			foreach (CurrencyEarned currency in currencies)
			{
				RewardLabel label = AddCurrencyLabel();
				// Count-ups are started but not awaited, so all currencies tick together from 0 to
				// their amounts over the same duration.
				StartCoroutine(label.AnimateReward(0, currency.Amount, StaticGameProp.RewardCurrencyTickDurationSeconds));
			}
			CurrencyTable.Reposition();

			foreach (CrateReward crate in crates)
			{
				RewardCrateView crateView = NGUITools.AddChild(CrateTable.gameObject, CrateViewPrefab.gameObject).GetComponent<RewardCrateView>();
				crateView.gameObject.SetActive(true);
				// Listeners are attached before Populate, so anything the crate dispatches while
				// populating already reaches this view's signals.
				crateView.RewardTapped.AddListener(RewardSelectedSignal.Dispatch);
				crateView.RewardItemTapped.AddListener(RewardItemSelectedSignal.Dispatch);
				crateView.PlayUiVfxSignal.AddListener(PlayUiVfxSignal.Dispatch);
				crateView.Populate(crate);
				_crateViews.Add(crateView);
			}
			CrateTable.Reposition();

			foreach (RewardCrateView crateView in _crateViews)
			{
				// Each RevealLoot is waited for before the next crate begins, then
				// RevealLootImmediate brings the crate to the same end state the close skip uses.
				yield return StartCoroutine(crateView.RevealLoot());
				crateView.RevealLootImmediate();
			}
		}

		/// <summary>
		/// A close while crates are still opening shows them all first; the next close closes.
		/// </summary>
		protected override void OnCloseTapped()
		{
			if (_crateViews.Any(x => !x.IsOpen))
			{
				// Stops Reveal and any currency count-ups, as all were started on this view.
				StopAllCoroutines();
				_crateViews.ForEach(x => x.RevealLootImmediate());
				return;
			}
			// Reached when no crate is still closed, including when there are none.
			CloseSelectedSignal.Dispatch(_isDefeat ? RewardPopupCloseAction.Quit : RewardPopupCloseAction.Close);
		}

		private void OnContinueTapped()
		{
			CloseSelectedSignal.Dispatch(RewardPopupCloseAction.Continue);
		}

		private void OnQuitTapped()
		{
			CloseSelectedSignal.Dispatch(RewardPopupCloseAction.Quit);
		}

		private void OnUpgradeTapped()
		{
			// Upgrade reports its origin from the defeat flag: UpgradeFromQuit after ShowDefeat,
			// otherwise UpgradeFromClose, including after a lost PvP fight.
			CloseSelectedSignal.Dispatch(_isDefeat ? RewardPopupCloseAction.UpgradeFromQuit : RewardPopupCloseAction.UpgradeFromClose);
		}
	}
}
