using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using Newtonsoft.Json;

namespace mastermind.hol.gamedata.models.animation
{
	/// <summary>
	/// The animation files of the characters loaded so far, by character name. A file is JSON
	/// like {"height": 2, "run_animation_speed": 1, "animations": [{"name": "Idle01",
	/// "type": "idle", "length": 1.2}, ...]}.
	/// </summary>
	public class AnimationDataModel
	{
		private static AnimationDataModel _instance;

		public static AnimationDataModel Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new AnimationDataModel();
				}
				return _instance;
			}
		}

		private readonly Dictionary<string, AnimationCharacter> _characters = new Dictionary<string, AnimationCharacter>();

		public bool ContainsCharacter(string characterName)
		{
			return characterName != null && _characters.ContainsKey(characterName);
		}

		/// <summary>
		/// Reads a character's animation file. An empty or unreadable file registers the
		/// character without animations, so clips are then played by the names asked for.
		/// </summary>
		public void LoadJSONForCharacterName(string json, string characterName)
		{
			AnimationCharacter character = null;
			if (!string.IsNullOrEmpty(json))
			{
				try
				{
					character = JsonConvert.DeserializeObject<AnimationCharacter>(json, new JsonSerializerSettings { ContractResolver = new HolContractResolver() });
				}
				catch (JsonException e)
				{
					Logger.Error("AnimationDataModel: bad animation file for {0}: {1}", characterName, e.Message);
				}
			}
			character = character ?? new AnimationCharacter();
			character.Name = characterName;
			character.Animations = character.Animations ?? new List<CharacterAnimation>();
			_characters[characterName] = character;
		}

		public AnimationCharacter CharacterByName(string characterName)
		{
			AnimationCharacter character;
			return characterName != null && _characters.TryGetValue(characterName, out character) ? character : null;
		}

		/// <summary>
		/// The character's animation for a key: the one of that type, else the one of that name;
		/// without either, a clip of the key's name.
		/// </summary>
		public ICharacterAnimation CharacterAnimationForType(string characterName, string animationKey)
		{
			var character = CharacterByName(characterName);
			if (character != null && character.Animations != null)
			{
				var animation = character.Animations.FirstOrDefault(x => x.Type == animationKey)
					?? character.Animations.FirstOrDefault(x => x.Name == animationKey);
				if (animation != null)
				{
					return animation;
				}
			}
			return new CharacterAnimation { Name = animationKey, Type = animationKey };
		}
	}
}
