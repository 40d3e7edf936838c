using System;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.config;
using UnityEngine;

namespace mastermind.hol.battlesim.model
{
	/// <summary>
	/// Makes battle characters from configs and their figures in the scene.
	/// </summary>
	public interface IBattleCharacterFactory
	{
		IBattleCharacter CharacterWithConfig(BattleHeroConfig config);
		void LoadAnimationData(IBattleCharacter character, Action<IBattleCharacter> callback);
		void CreateGameObjectAndAddToScene(IBattleCharacter character, Action<IBattleCharacter, bool> callback);
		void CreateCharacterGameObject(BattleHeroConfig battleHeroConfig, GameObject parent, bool useCache, Action<BattleHeroConfig, GameObject, bool> callback);
		void ReleaseCharacterGameObject(IBattleCharacter battleCharacter);
		void ReleaseCharacterGameObject(string cacheKey, GameObject heroGameObject);
		void ClearCharacterCache();
	}

	/// <summary>
	/// The simulation's own factory: characters with stats and skills from their config, and
	/// body data from the character's animation file. Figures here are plain named objects; a
	/// display subclass builds the real ones.
	/// </summary>
	public class BattleCharacterFactory : IBattleCharacterFactory
	{
		protected virtual IBattleCharacter CreateBattleCharacter()
		{
			return new BattleCharacter();
		}

		/// <summary>
		/// Hands back the animation file's text for a character, or an empty string if there is
		/// none.
		/// </summary>
		protected virtual void LoadAnimationJson(string characterName, Action<string> callback)
		{
			TextAsset asset = Resources.Load<TextAsset>(characterName);
			callback(asset != null ? asset.text : string.Empty);
		}

		public IBattleCharacter CharacterWithConfig(BattleHeroConfig config)
		{
			IBattleCharacter character = CreateBattleCharacter();
			character.Initialize(config);
			var battleCharacter = character as BattleCharacter;
			if (battleCharacter != null && AnimationDataModel.Instance.ContainsCharacter(config.Character))
			{
				battleCharacter.SetCharacterData(AnimationDataModel.Instance.CharacterByName(config.Character));
			}
			return character;
		}

		/// <summary>
		/// Loads the character's animation file once, registers it with the animation model and
		/// gives the character its body data.
		/// </summary>
		public void LoadAnimationData(IBattleCharacter character, Action<IBattleCharacter> callback)
		{
			string characterName = character.BattleHeroConfig.Character;
			Action apply = () =>
			{
				var battleCharacter = character as BattleCharacter;
				if (battleCharacter != null)
				{
					battleCharacter.SetCharacterData(AnimationDataModel.Instance.CharacterByName(characterName));
				}
				callback(character);
			};
			if (AnimationDataModel.Instance.ContainsCharacter(characterName) || characterName == null)
			{
				apply();
				return;
			}
			LoadAnimationJson(characterName, json =>
			{
				AnimationDataModel.Instance.LoadJSONForCharacterName(json, characterName);
				apply();
			});
		}

		public virtual void CreateGameObjectAndAddToScene(IBattleCharacter character, Action<IBattleCharacter, bool> callback)
		{
			callback(character, true);
		}

		public virtual void CreateCharacterGameObject(BattleHeroConfig battleHeroConfig, GameObject parent, bool useCache, Action<BattleHeroConfig, GameObject, bool> callback)
		{
			var characterObject = new GameObject(string.Format("{0}_{1}", battleHeroConfig.Character, battleHeroConfig.UniqueId));
			if (parent != null)
			{
				characterObject.transform.parent = parent.transform;
			}
			callback(battleHeroConfig, characterObject, true);
		}

		public virtual void ReleaseCharacterGameObject(IBattleCharacter battleCharacter)
		{
		}

		public virtual void ReleaseCharacterGameObject(string cacheKey, GameObject heroGameObject)
		{
		}

		public virtual void ClearCharacterCache()
		{
		}
	}

	/// <summary>
	/// Where the game keeps the one character factory every battle uses.
	/// </summary>
	public class BattleCharacterProvider
	{
		private static readonly BattleCharacterProvider _instance = new BattleCharacterProvider();

		public static BattleCharacterProvider Instance
		{
			get { return _instance; }
		}

		private IBattleCharacterFactory _factory;

		/// <summary>
		/// The simulation's own factory until the game sets its display factory.
		/// </summary>
		public IBattleCharacterFactory Factory
		{
			get { return _factory ?? (_factory = new BattleCharacterFactory()); }
			set { _factory = value; }
		}
	}
}
