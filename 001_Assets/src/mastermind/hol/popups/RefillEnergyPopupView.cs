/*
 * Popup offering to refill one energy-like resource with hard currency. Populate puts the player's
 * current and maximum values, last regen time, regen interval and cost for the chosen resource
 * into a RefillParams, fills icon and labels, and wires the refill button. While the resource is
 * below its maximum, Update redraws the countdown to the next regen each frame. Tapping refill
 * sends a server command and the popup closes when it answers.
 */
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.hol.gamedata.models.goal;
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.scripts.mastermind.UI;
using mastermind.hol.gamedata.models.player;
using mastermind.hol.gamedata.models.property;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.util;
using mastermind.gamedata.models.common;
using Assets.scripts.mastermind.hol.net;
using Assets.scripts.mastermind.hol.battle.model;

namespace mastermind.hol.popups
{
	public class RefillEnergyPopupView : PopupView
	{
		[SerializeField] public UILabel TitleLabel;
		[SerializeField] public UISprite ResourceIcon;
		[SerializeField] public UILabel DescriptionLabel;
		[SerializeField] public UILabel TimeRemainingLabel;
		[SerializeField] public UILabel HardCurrencyLabel;
		[SerializeField] public UIButton RefillButton;

		private ResourceType _energyType;
		private RefillParams _params;

		public void Populate(Player player, ResourceType energyType, bool error = false)
		{

            EventDelegate.Add(RefillButton.onClick, OnRefillClicked);

            _energyType = energyType;

			//Setup additional properties for the chosen energy
			var iconAtlasSprite = StaticResourceRewardsRef.ResourceIconName(energyType);
            // The atlas prefab path repeats the key, so a key of X loads atlases/X/X, and its
            // UIAtlas is assigned before the sprite name.
            ResourceIcon.atlas = Resources.Load<GameObject>(string.Format("atlases/{0}/{0}", iconAtlasSprite.Key)).GetComponent<UIAtlas>();
			ResourceIcon.spriteName = iconAtlasSprite.Value;
			ResourceIcon.AspectFit(40, 40);

			// Each case uses the matching player fields and game properties; the interval is 60
			// divided by the per-minute regen rate, so 0.2 per minute gives 300. The error flag
			// only swaps the header to its _ERR variant.
			switch (energyType)
			{
				case ResourceType.Energy:
					_params = new RefillParams(player.Energy, player.TotalEnergy,
						player.EnergyLastUpdated, 60.0f / StaticGameProp.EnergyRegenPerMinute,
						StaticGameProp.EnergyRefillCost);
					PopulateLabels(error ? "REFILL_ENERGY_HEADER_ERR" : "REFILL_ENERGY_HEADER", "REFILL_ENERGY_DESC");
					break;
				case ResourceType.Stamina:
					_params = new RefillParams(player.Stamina, player.TotalStamina,
						player.StaminaLastUpdated, 60.0f / StaticGameProp.StaminaRegenPerMinute,
						StaticGameProp.StaminaRefillCost);
					PopulateLabels(error ? "REFILL_STAMINA_HEADER_ERR" : "REFILL_STAMINA_HEADER", "REFILL_STAMINA_DESC");
					break;
				case ResourceType.Spirit:
					_params = new RefillParams(player.Spirit, player.TotalSpirit,
						player.SpiritLastUpdated, 60.0f / StaticGameProp.SpiritRegenPerMinute,
						StaticGameProp.SpiritRefillCost);
					PopulateLabels(error ? "REFILL_SPIRIT_HEADER_ERR" : "REFILL_SPIRIT_HEADER", "REFILL_SPIRIT_DESC");
					break;
				case ResourceType.RaidbossEnergy:
					_params = new RefillParams(player.RaidBossEnergy, player.TotalRaidbossEnergy,
						player.RaidBossEnergyLastUpdated, 60.0f / StaticGameProp.RaidBossEnergyRegenPerMinute,
						StaticGameProp.RaidBossEnergyRefillCost);
					PopulateLabels(error ? "REFILL_RAIDBOSS_HEADER_ERR" : "REFILL_RAIDBOSS_HEADER", "REFILL_RAIDBOSS_DESC");
					break;
				case ResourceType.KohEnergy:
					_params = new RefillParams(player.KohEnergy, player.TotalKohEnergy,
						player.KohEnergyLastUpdated, 60.0f / StaticGameProp.KohEnergyRegenPerMinute,
						StaticGameProp.KohEnergyRefillCost);
                    PopulateLabels(error ? "REFILL_KOHENERGY_HEADER_ERR" : "REFILL_KOHENERGY_HEADER", "REFILL_KOHENERGY_DESC");
                    break;
			}

			// ShowTimer is fixed when the params are built, so a resource already at its maximum
			// shows no countdown.
			if (_params.ShowTimer)
				TimeRemainingLabel.SetKey("{0}: {1}", "MORE_IN", DateTimeFormatter.FormatTimeSpan(CalculateTimeToNextUpdate()));
			else
				TimeRemainingLabel.text = string.Empty;

			HardCurrencyLabel.text = NumberFormatter.Format(_params.RefillCost);
		}

		private void PopulateLabels(string titleId, string descriptionId)
		{
			TitleLabel.SetKey(titleId);
			// The description is filled with the maximum amount.
			DescriptionLabel.SetKey(descriptionId, NumberFormatter.Format(_params.TotalEnergy));
		}

		protected override void Update()
		{
			base.Update();

            if (_params.ShowTimer)
                TimeRemainingLabel.SetKey("{0}: {1}", "MORE_IN", DateTimeFormatter.FormatTimeSpan(CalculateTimeToNextUpdate()));
		}

		private TimeSpan CalculateTimeToNextUpdate()
		{
            var now = MmDateTime.Now.SecondsSinceEpoch();
            // The interval is used in seconds against SecondsSinceEpoch: with LastUpdate 1000,
            // interval 300 and now 1450, 450 / 300 rounds up to 2 intervals, the next regen falls
            // at 1600 and 150 seconds remain.
            var time = (int)Math.Ceiling((now - _params.LastUpdate) / _params.MinutesPerRegen);
            var timeToUpdate = _params.LastUpdate + time * _params.MinutesPerRegen;
            var diff = timeToUpdate - MmDateTime.Now.SecondsSinceEpoch();
            return TimeSpan.FromSeconds(diff);
		}

		private void OnRefillClicked()
		{
            // The amount sent is the maximum value, TotalEnergy, not the missing difference.
            new RefillResourceServerCommand(RefillCompleteCallback, _energyType, _params.TotalEnergy).StartRequest();
		}

		private void RefillCompleteCallback(bool success, List<IRemoteModel> serverResultObjects, FlashInfo flashInfo)
		{
			// The popup closes whatever the result; success and the returned objects are not
			// inspected.
			OnCloseTapped();
		}

        /// <summary>
        /// Holds the values of one resource read at Populate time; they are not refreshed while the
        /// popup stays open.
        /// </summary>
        class RefillParams
        {
            public int CurrentEnergy;
            public int TotalEnergy;
            public double LastUpdate;
            public float MinutesPerRegen;
            public int RefillCost;
            public bool ShowTimer;

            public RefillParams(int current, int total, double lastUpdated, float minutesPerRegen, int refillCost)
            {
                CurrentEnergy = current;
                TotalEnergy = total;
                LastUpdate = lastUpdated;
                MinutesPerRegen = minutesPerRegen;
                RefillCost = refillCost;
                ShowTimer = CurrentEnergy < TotalEnergy;
            }
        }
	}
}
