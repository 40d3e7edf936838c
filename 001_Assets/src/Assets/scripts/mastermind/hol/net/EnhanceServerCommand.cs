/*
 * Sends an equipment enhancement, with its list of material entries, to "equipment/enhance" and
 * checks the reply against a client-side preview. The command keeps the player data model, the
 * enhanced item's unique id and the preview result. On a successful reply, CallbackHandler stores
 * the returned equipment list in the model and compares that item with the previewed one. It also
 * logs any currency mismatch, then hands everything to the base handler.
 */
using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.equipment;
using Newtonsoft.Json;
using mastermind.hol.gamedata.net;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.player;
using Assets.scripts.mastermind.hol.upgrade_enhance.util;
using mastermind.core.util;

namespace Assets.scripts.mastermind.hol.net {
	public class EnhanceMaterial {

		public EnhanceMaterial () {}

		[JsonProperty("static_id")]
		public int StaticId { get; set; }

		[JsonProperty("quantity")]
		public int Quantity { get; set; }
	}

	class EnhanceServerCommand : JSONServerCommand {

		//
		// To compare numbers from the server and the client to ensure that the client won't be drifting in the future
		//
		EnhancePreviewResult _clientPreviewResult;

		readonly IRemoteDataModel _playerDataModel;
		int _enhanceItemUniqueId;

		public EnhanceServerCommand(ServerCommandCallback callback, 
			int enhanceItemUniqueId, 
			List<EnhanceMaterial> enhanceMaterials,
			IRemoteDataModel playerDataModel,
			EnhancePreviewResult clientPreviewResult) 
			: base (callback, enhanceItemUniqueId, enhanceMaterials) {
			this._clientPreviewResult = clientPreviewResult;
			this._playerDataModel = playerDataModel;
			this._enhanceItemUniqueId = enhanceItemUniqueId;
		}

		protected override string EndPoint { get { return string.Format ("{0}/{1}", base.EndPoint, "equipment/enhance"); } }
		
		/// <summary>
		/// Checks run only when success is true and the list is non-null. Entries match by exact
		/// runtime type, so subclasses and all other types are skipped.
		/// </summary>
		protected override void CallbackHandler (bool success, List<IRemoteModel> serverResultObjects) {
			if (success) {
				if (serverResultObjects != null) {

					foreach (var serverObj in serverResultObjects) {
						if (serverObj.GetType () == typeof(PlayerEquipmentList)) {
							var playerEquipList = (PlayerEquipmentList)serverObj;
							_playerDataModel.PlayerEquipmentList = playerEquipList;

							var equip = _playerDataModel.PlayerEquipmentList.GetEquipments ().Find (x => x.UniqueId == _enhanceItemUniqueId);
							EnhanceServerMock.ComparePlayerEquipmentEnhanceProperties (equip, _clientPreviewResult.PlayerEquipment);
							continue;
						}

						if (serverObj.GetType () == typeof(Player)) {
							var player = (Player)serverObj;

							//
							// Validation between CurrencyPreview and the Server return. 
							// Expectation (client calculated resource cost) + (new player stat) = player stat (sent down the same packet from the server)
							//
							if (player.SoftCurrency + _clientPreviewResult.EnhanceCost != _playerDataModel.Player.SoftCurrency) {
								// The model's Player is not replaced in this handler. Example: the
								// model holds 1000, the reply holds 850 and the predicted cost is
								// 100; 950 differs from 1000, so the log reports 100 predicted and
								// 150 deducted.
								Logger.Error ("Error - Enhance Currency Discrepancy - Client predicted {0}, the server deducted {1} ", _clientPreviewResult.EnhanceCost, _playerDataModel.Player.SoftCurrency - player.SoftCurrency);
							}
							continue;
						}
					}
					
				} 
			}
			
			// This is reached on failure too, and after the model update on success.
			base.CallbackHandler (success, serverResultObjects);
		}
	}
}
