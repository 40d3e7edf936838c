using System;
using System.Collections.Generic;
using System.Linq;
using mastermind.hol.gamedata.models.common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace mastermind.core.util
{
	/// <summary>
	/// Turns each object of a server response that is declared as IRemoteModel into the model
	/// class its "client_type" names: the snake_case of the class name ("flash_info" is
	/// FlashInfo, "player_hero" is PlayerHero). An unknown type is kept as a plain RemoteModel.
	/// </summary>
	public class HolServerModelConverter : JsonConverter
	{
		public const string TypeField = "client_type";

		private static Dictionary<string, Type> _modelTypes;

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(IRemoteModel);
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				return null;
			}

			JObject json = JObject.Load(reader);
			string clientType = (string)json[TypeField];

			Type modelType;
			if (clientType == null || !ModelTypes.TryGetValue(clientType, out modelType))
			{
				Logger.Warn("HolServerModelConverter: no model for client type '{0}'", clientType);
				modelType = typeof(RemoteModel);
			}

			var model = (IRemoteModel)Activator.CreateInstance(modelType);
			using (JsonReader objectReader = json.CreateReader())
			{
				serializer.Populate(objectReader, model);
			}

			model.ClientType = clientType;
			return model;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException("HolServerModelConverter only reads");
		}

		/// <summary>
		/// Every concrete model class of the game, by client type, found once by reflection.
		/// </summary>
		private static Dictionary<string, Type> ModelTypes
		{
			get
			{
				if (_modelTypes == null)
				{
					var types = new Dictionary<string, Type>();
					foreach (Type type in typeof(RemoteModel).Assembly.GetTypes()
						.Where(x => typeof(IRemoteModel).IsAssignableFrom(x) && x.IsClass && !x.IsAbstract && !x.IsGenericTypeDefinition && x.GetConstructor(Type.EmptyTypes) != null))
					{
						string key = RemoteModel.ClientTypeFor(type);
						if (!types.ContainsKey(key))
						{
							types.Add(key, type);
						}
					}

					_modelTypes = types;
				}

				return _modelTypes;
			}
		}
	}
}
