/*
 * Builds character GameObjects for battles and keeps built ones in pools for reuse.
 * LoadBaseCharacter loads each character's prefab once, keyed by character name, and
 * LoadCharacterAsset instantiates it, applies the body texture, combines equipment meshes into the
 * skinned renderer, adds equipment bones from JSON and attaches visual effects to bones. Built
 * instances are pooled in per-CacheKey stacks: PreloadCharacterGameObject pushes a fresh instance,
 * the cached path of CreateCharacterGameObject pops one (preloading first when the stack is
 * empty), ReleaseCharacterGameObject deactivates and pushes it back, and ClearCharacterCache
 * destroys everything pooled. When AnimationDataModel has no data for a character, its animation
 * JSON is loaded before the prefab, and every step runs through asset-loader callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.battlesim;
using mastermind.hol.battlesim.model;
using mastermind.hol.common;
using mastermind.hol.gamedata.models;
using mastermind.hol.gamedata.models.animation;
using mastermind.hol.gamedata.models.battle;
using mastermind.hol.gamedata.models.config;
using mastermind.hol.gamedata.models.equipment;
using mastermind.hol.battle.model;
using mastermind.hol.util;
using mastermind.hol.battle.view;
using Assets.scripts.mastermind.hol.util;
using Newtonsoft.Json;

namespace mastermind.hol.battle
{
	public class HolBattleCharacterFactory : BattleCharacterFactory
	{
		/// <summary>
		/// Source for animation text, character prefabs, textures, equipment models and effect
		/// prefabs, all fetched by string key.
		/// </summary>
		private IAssetLoader assetLoader;
		/// <summary>
		/// Prefab per character name, written only by LoadBaseCharacter; ClearCharacterCache leaves
		/// it in place, so later builds of the same character skip the prefab load.
		/// </summary>
		private Dictionary<string, GameObject> _characterStyleCache = new Dictionary<string, GameObject>();
		/// <summary>
		/// Pool of built instances per CacheKey; the stack order means the most recently released
		/// or preloaded instance is handed out first.
		/// </summary>
		private Dictionary<string, Stack<GameObject>> _configCache = new Dictionary<string, Stack<GameObject>>();

		public HolBattleCharacterFactory(IAssetLoader assetLoader) 
		{
			this.assetLoader = assetLoader;
		}

		/// <summary>
		/// Reports an empty string when the bundle is missing; PreloadCharacterGameObject treats
		/// that as failure.
		/// </summary>
		protected override void LoadAnimationJson(string characterName, System.Action<string> callback) 
		{
			assetLoader.GetLoadedAssetByKey(characterName, (loadedBundle, cached) => 
			{
				if (loadedBundle == null) 
				{
					callback(string.Empty);
				}
				else 
				{
					var animationAsset = (TextAsset)loadedBundle.AssetByType(typeof(TextAsset));
					callback(animationAsset.text);
				}
			});
		}

		/// <summary>
		/// Always takes the pooled path, parented under the battle container, and reports false to
		/// the caller if building failed.
		/// </summary>
		public override void CreateGameObjectAndAddToScene(IBattleCharacter character, System.Action<IBattleCharacter, bool> callback)
		{
			var holCharacter = (IHolBattleCharacter)character;
			CreateCharacterGameObject(character.BattleHeroConfig, BattleContext.BattleContainer.gameObject, true,
				(config, characterObject, success) => 
				{
					if (success == false)
					{
						callback(holCharacter, false);
						return;
					}

					// Setup the character object
					characterObject.SetActive(true);
					var view = characterObject.GetComponent<BattleCharacterView>();
					view.enabled = true;
					view.HolBattleCharacter = holCharacter;
					holCharacter.gameObject = characterObject;
					// The scene position comes from the character's simulation position; the
					// pooled object arrives with a zero local position.
					view.transform.position = character.Position.ToVector3();
					view.Reset();

					var mediator = characterObject.GetComponent<BattleCharacterMediator>();
					// With no mediator on the object, the view is flagged as not registered with
					// the context instead of being refreshed.
					if (mediator != null) 
					{
						mediator.Refresh();
					}
					else 
					{
						view.registeredWithContext = false;
					}

					callback(holCharacter, true);
				});
		}

		public override void CreateCharacterGameObject(BattleHeroConfig battleHeroConfig, GameObject parent, bool useCache, System.Action<BattleHeroConfig, GameObject, bool> callback)
		{
			if (useCache)
			{
				// Creating the stack first lets the Count and Pop below index the dictionary
				// without a missing-key exception.
				if (!_configCache.ContainsKey(battleHeroConfig.CacheKey))
				{
					_configCache.Add(battleHeroConfig.CacheKey, new Stack<GameObject>());
				}

				if (_configCache[battleHeroConfig.CacheKey].Count > 0)
				{
					GameObject characterObject = _configCache[battleHeroConfig.CacheKey].Pop();
					float scale = battleHeroConfig.CharacterScale;

					// A pooled entry that compares equal to null, such as a destroyed object, is
					// logged and the method retries, which pops the next entry or preloads once
					// the stack is empty.
					if (characterObject != null)
					{
						characterObject.SetActive(true);
						characterObject.transform.parent = parent.transform;
						characterObject.transform.localScale = new Vector3(scale, scale, scale);
						characterObject.transform.localRotation = Quaternion.identity;
						characterObject.transform.localPosition = Vector3.zero;
						// Pooled objects are renamed for the new config, e.g. character "X" with
						// UniqueId 7 gives "X_7".
						characterObject.name = string.Format("{0}_{1}", battleHeroConfig.Character, battleHeroConfig.UniqueId);

						NGUITools.SetLayer(characterObject, parent.layer);

						callback(battleHeroConfig, characterObject, true);
					}
					else 
					{
						Logger.Error("Failed to load Character game object 1: {0}", new object[] {battleHeroConfig.CacheKey});

						CreateCharacterGameObject(battleHeroConfig, parent, useCache, callback);
					}
				}
				else
				{
					// Empty pool: preload pushes exactly one new instance, which is popped
					// straight back out; LoadCharacterAsset already named it, so this branch does
					// not rename.
					PreloadCharacterGameObject(battleHeroConfig, (bool success) => 
					{
						if (!success) 
						{
							callback(battleHeroConfig, null, success);
							return;
						}

						GameObject characterObject = _configCache[battleHeroConfig.CacheKey].Pop();
						float scale = battleHeroConfig.CharacterScale;

						if (characterObject != null)
						{
							characterObject.SetActive(true);
							characterObject.transform.parent = parent.transform;
							characterObject.transform.localScale = new Vector3(scale, scale, scale);
							characterObject.transform.localRotation = Quaternion.identity;
							characterObject.transform.localPosition = Vector3.zero;

							NGUITools.SetLayer(characterObject, parent.layer);

							callback(battleHeroConfig, characterObject, success);
						}
						else
						{
							Logger.Error("Failed to load Character game object 2: {0}", new object[] { battleHeroConfig.CacheKey });
							callback(battleHeroConfig, null, success);
						}
					});
				}
			}
			else
			{
				// Load animations if necessary
				if (!AnimationDataModel.Instance.ContainsCharacter(battleHeroConfig.Character))
				{
					// Uncached path: the instance is built and handed straight to the caller
					// without being pushed to the pool; the caller owns it until it is released.
					LoadAnimationJson(battleHeroConfig.Character, (string json) => 
					{
						AnimationDataModel.Instance.LoadJSONForCharacterName(json, battleHeroConfig.Character);
						LoadBaseCharacter(battleHeroConfig, parent, (BattleHeroConfig heroConfig, GameObject charGameObj) => 
						{
							if (charGameObj != null) 
							{
								// Only registers an empty stack for the key, so a later release of
								// this object has a stack to go into.
								if (!_configCache.ContainsKey(heroConfig.CacheKey)) 
								{
									_configCache.Add(heroConfig.CacheKey, new Stack<GameObject>());
								}

								charGameObj.transform.parent = parent.transform;
								callback(battleHeroConfig, charGameObj, true);
							}
							else 
							{
								callback(battleHeroConfig, null, false);
							}
						});
					});
				}
				else 
				{
					LoadBaseCharacter(battleHeroConfig, parent, (BattleHeroConfig heroConfig, GameObject charGameObj) => 
					{
						if (charGameObj != null) 
						{
							if (!_configCache.ContainsKey(heroConfig.CacheKey)) 
							{
								_configCache.Add(heroConfig.CacheKey, new Stack<GameObject>());
							}

							charGameObj.transform.parent = parent.transform;
							callback(battleHeroConfig, charGameObj, true);
						}
						else 
						{
							callback(battleHeroConfig, null, false);
						}
					});
				}
			}
		}

		/// <summary>
		/// Builds one instance and pushes it onto the CacheKey stack, reporting false if the
		/// animation JSON, prefab or texture could not be loaded.
		/// </summary>
		private void PreloadCharacterGameObject(BattleHeroConfig battleHeroConfig, System.Action<bool> callback)
		{
			if (!_configCache.ContainsKey(battleHeroConfig.CacheKey))
				_configCache.Add(battleHeroConfig.CacheKey, new Stack<GameObject>());
			
			// Preloaded instances are parented under the battle container and are left active
			// until popped or released.
			var parent = BattleContext.BattleContainer.gameObject;
			Logger.Log("preloading character with cachekey: {0}", new object[] {battleHeroConfig.CacheKey});
			
			if (!AnimationDataModel.Instance.ContainsCharacter(battleHeroConfig.Character))
			{
				LoadAnimationJson(battleHeroConfig.Character, (string json) => 
				{
					// An empty string means LoadAnimationJson found no bundle, so nothing is
					// built.
					if (string.IsNullOrEmpty(json)) 
					{
						callback(false);
						return;
					}

					AnimationDataModel.Instance.LoadJSONForCharacterName(json, battleHeroConfig.Character);
					LoadBaseCharacter(battleHeroConfig, parent, (BattleHeroConfig heroConfig, GameObject charGameObj) => 
					{
						if (charGameObj != null) 
						{
							if (!_configCache.ContainsKey(heroConfig.CacheKey)) 
							{
								_configCache.Add(heroConfig.CacheKey, new Stack<GameObject>());
							}
							// Pushed before the callback runs, because the pooled path of
							// CreateCharacterGameObject pops immediately on success.
							_configCache[heroConfig.CacheKey].Push(charGameObj);
							charGameObj.transform.parent = parent.transform;
							callback(true);
						}
						else 
						{
							callback(false);
						}
					});
				});
			}
			else 
			{
				LoadBaseCharacter(battleHeroConfig, parent, (BattleHeroConfig heroConfig, GameObject charGameObj) => 
				{
					if (charGameObj != null) 
					{
						if (!_configCache.ContainsKey(heroConfig.CacheKey)) 
						{
							_configCache.Add(heroConfig.CacheKey, new Stack<GameObject>());
						}
						_configCache[heroConfig.CacheKey].Push(charGameObj);
						charGameObj.transform.parent = parent.transform;
						callback(true);
					}
					else 
					{
						callback(false);
					}
				});
			}
		}

		/// <summary>
		/// Fetches the prefab only on the first build of a character name, then builds the
		/// instance; a missing bundle reports a null object.
		/// </summary>
		private void LoadBaseCharacter(BattleHeroConfig battleHeroConfig, GameObject parent, System.Action<BattleHeroConfig, GameObject> callback)
		{
			if (!_characterStyleCache.ContainsKey(battleHeroConfig.Character))
			{
				assetLoader.GetLoadedAssetByKey(battleHeroConfig.Character, (loadedAsset, cached) => 
				{
					if (loadedAsset != null) 
					{
						_characterStyleCache[battleHeroConfig.Character] = (GameObject)loadedAsset.AssetByType(typeof(GameObject));
						LoadCharacterAsset(battleHeroConfig, parent, callback);
						
					}
					else 
					{	
						callback(battleHeroConfig, null);
					}
				});
			}
			else 
			{
				LoadCharacterAsset(battleHeroConfig, parent, callback);
			}
		}

		/// <summary>
		/// Gathers every needed asset key, requests them in a single batch, then assembles the
		/// instance in the callback; it reports null only when the body texture key is absent from
		/// the results.
		/// </summary>
		private void LoadCharacterAsset(BattleHeroConfig battleHeroConfig, GameObject parent, System.Action<BattleHeroConfig, GameObject> callback) 
		{
			// Profiling entries are keyed by character name, so laps for concurrent builds of the
			// same character share one entry.
			ProfilingUtil.StartStopwatch(ProfilingMetric.CreateCharacter, string.Empty, battleHeroConfig.Character);
			ProfilingUtil.StoreData(ProfilingMetric.CreateCharacter, "char", battleHeroConfig.Character, battleHeroConfig.Character);
				
			ProfilingUtil.Lap(ProfilingMetric.CreateCharacter, battleHeroConfig.Character);
			ProfilingUtil.StoreMemoryUsageData(ProfilingMetric.CreateCharacter, "start_mem", battleHeroConfig.Character);
				
		
			// Keys collected: the body texture, the model and texture of each non-talisman
			// equipment item, and every emitter prefab of effects that list both bones and
			// emitters.
			var assetKeys = new List<string>();
			if (!string.IsNullOrEmpty(battleHeroConfig.Texture))  
			{
				assetKeys.Add(battleHeroConfig.Texture);
			}
			
			var prefab = _characterStyleCache[battleHeroConfig.Character];
			// Instantiated before the assets arrive; it is reparented and its local position
			// zeroed at the end of the callback.
			var characterObject = (GameObject) Object.Instantiate(prefab, new Vector3(0, -999, 0), Quaternion.identity);
			var boneMap = new Dictionary<string, Transform>();
			if (battleHeroConfig.Equipment != null)
			{
				// Maps every transform under the prefab by name; Dictionary.Add throws on a
				// repeated name, so prefab transform names must be unique.
				var boneTransforms = characterObject.GetComponentsInChildren<Transform>(); 
				for (int i = 0; i < boneTransforms.Length; ++i)
				{
					boneMap.Add(boneTransforms[i].name, boneTransforms[i]);
				}

				foreach (var equipment in battleHeroConfig.Equipment) 
				{
					// Talismans get no mesh, texture or effects; the second pass below skips them
					// the same way.
					if (equipment.StaticEquipment.Slot.Type == SlotType.TALISMAN)
						continue;

					if (!string.IsNullOrEmpty(equipment.ModelKey))
					{
						assetKeys.Add(equipment.ModelKey);
					}
					else 
					{
						Logger.Warn("Equipment with static id: {0} doesn't have a model_key specified.", new object[] {equipment.StaticId});
					}

					if (!string.IsNullOrEmpty(equipment.TextureKey))
					{
						assetKeys.Add(equipment.TextureKey);
					}
					else
					{
						Logger.Warn("Equipment with static id: {0} doesn't have a texture_key specified.", new object[] {equipment.StaticId});
					}
					
					if (equipment.StaticEquipment.VisualFxList != null)
					{
						foreach (var visualFx in equipment.StaticEquipment.VisualFxList)
						{
							// Same condition as the attach loop below, so only effects that can be
							// attached have their prefabs loaded.
							if (visualFx.BoneList == null || visualFx.Emitters == null) 
							{
								continue;
							}

							foreach (var emitter in visualFx.Emitters)
							{
								assetKeys.Add(emitter);
							}
						}
					}
				}
			}

			assetLoader.GetLoadedAssetsByKeys(assetKeys, (loadedAssets, numCached) => 
			{
				ProfilingUtil.StoreLapData(ProfilingMetric.CreateCharacter, "asset_load_time", battleHeroConfig.Character);

				// A missing body texture key destroys the instance and fails the build; a loaded
				// asset without a Material keeps the prefab's material.
				if (!string.IsNullOrEmpty(battleHeroConfig.Texture))
				{
					var renderer = characterObject.GetComponentInChildren<SkinnedMeshRenderer>();
					if (loadedAssets.ContainsKey(battleHeroConfig.Texture))
					{
						var textureAsset = loadedAssets[battleHeroConfig.Texture];
						if (textureAsset != null && textureAsset.ContainsType(typeof(Material)))
						{
							renderer.sharedMaterial = (Material) textureAsset.AssetByType(typeof(Material));
						}
					}
					else
					{
						Logger.Error("{0} could not load `{1}`", new object[] {this, battleHeroConfig.Texture});
						Object.Destroy(characterObject);
						callback(battleHeroConfig, null);
						return;
					}
				}

				if (battleHeroConfig.Equipment != null)
				{ 
					var emitters = new List<IStaticVisualFx>();
					var renderer = characterObject.GetComponentInChildren<SkinnedMeshRenderer>();

					// A package is made only when both keys are non-null and both assets loaded
					// and non-null; otherwise the item is skipped with its effects.
					var packages = new List<MeshUtility.SkinnedMeshPackage>();
					foreach (var equipment in battleHeroConfig.Equipment)
					{
						if (equipment.StaticEquipment.Slot.Type == SlotType.TALISMAN)
							continue;

						// When either key is null the mesh step is skipped but the item's effects
						// are still collected; an empty, non-null key was never requested, so it
						// fails ContainsKey and the whole item, effects included, is skipped.
						if (equipment.ModelKey != null && equipment.TextureKey != null) 
						{
							if (!loadedAssets.ContainsKey(equipment.ModelKey) || !loadedAssets.ContainsKey(equipment.TextureKey))
							{
								Logger.Error("{0} could not load `{1}` || `{2}`, skipping for char construction", new object[] {this, equipment.ModelKey, equipment.TextureKey});
								continue;
							}

							var modelAsset = loadedAssets[equipment.ModelKey];
							var textureAsset = loadedAssets[equipment.TextureKey];

							if (modelAsset != null && textureAsset != null)
							{
								var package = new MeshUtility.SkinnedMeshPackage();
								package.model = modelAsset;
								package.texture = textureAsset;

								packages.Add(package);

								// An armor texture's Material replaces the body renderer's
								// material, so with several armor items the last one in the list
								// wins.
								if (equipment.StaticEquipment.Slot.Type == SlotType.ARMOR && textureAsset.ContainsType(typeof(Material)))
								{
									try
									{
										var material = (Material) textureAsset.AssetByType(typeof(Material));

										if (material != null)
										{ 
											renderer.sharedMaterial = material;
										}
										else
										{
											Logger.Error("{0} couldn't load armor for {1} with armor {2}", new object[] {this, battleHeroConfig.Character, equipment.TextureKey});
										}
									}
									catch (System.NullReferenceException)
									{
										Logger.Error("{0} NullReferenceException - couldn't load armor for {1} with armor {2}", new object[] { this, battleHeroConfig.Character, equipment.TextureKey });
									}
								}
							}
							else
							{
								Logger.Error("{0} could not load `{1}` || `{2}`, skipping for char construction", new object[] {this, equipment.ModelKey, equipment.TextureKey});
								continue;
							}
						}

						if (equipment.StaticEquipment.VisualFxList != null)
						{
							emitters.AddRange(equipment.StaticEquipment.VisualFxList);
						}
					}

					if (packages.Count > 0)
					{
						ProfilingUtil.Lap(ProfilingMetric.CreateCharacter, battleHeroConfig.Character);
						// Merges all package meshes into the character's skinned renderer; it is
						// passed by ref, so the renderer reference may be replaced.
						MeshUtility.ConstructCombinedSkin(packages, characterObject.transform, ref renderer);
	
						ProfilingUtil.StoreLapData(ProfilingMetric.CreateCharacter, "mesh_combine_time", battleHeroConfig.Character);

						ProfilingUtil.Lap(ProfilingMetric.CreateCharacter, battleHeroConfig.Character);

						foreach (var package in packages)
						{
							// Equipment bones come from JSON in the model bundle's TextAsset;
							// packages with no TextAsset add no bones.
							if (package.model.ContainsType(typeof(TextAsset)))
							{
								var equipmentAsset = (TextAsset) package.model.AssetByType(typeof(TextAsset));
								var assetData = JsonConvert.DeserializeObject<EquipmentAssetData>(equipmentAsset.text);
								foreach (var bone in assetData.Bones)
								{
									if (string.IsNullOrEmpty(bone.Name))
									{
										Logger.Warn("EquipmentAssetData contains a bone with NULL name, cannot create null bone, skipping");
										continue;
									}
	
									// This check runs against prefab bones and equipment bones
									// already created, so effects below can attach to either.
									if (boneMap.ContainsKey(bone.Name))
									{
										Logger.Warn("Multiple equipment assets define same equipment bone name, only implementing first case");
										continue;
									}
	
									Transform parentBone;
									// A bone whose parent is not a known bone is skipped
									// silently.
									if (boneMap.TryGetValue(bone.Parent, out parentBone))
									{
										// Bones are processed in list order, so a child must come
										// after its parent (or hang from a prefab bone); a child
										// listed before its parent is skipped.
										var boneObject = new GameObject(bone.Name);
										var boneTransform = boneObject.transform;
										boneTransform.parent = parentBone;
										boneTransform.localPosition = bone.LocalPosition.ToVector3();
										boneTransform.localRotation = bone.LocalRotation.ToQuaternion();
										boneMap.Add(bone.Name, boneTransform);
									}
								}
							}
						}

						ProfilingUtil.StoreLapData(ProfilingMetric.CreateCharacter, "equipment_bone_time", battleHeroConfig.Character);
					}

					ProfilingUtil.Lap(ProfilingMetric.CreateCharacter, battleHeroConfig.Character);

					// Each effect prefab is instantiated once per listed bone found in the map,
					// e.g. 2 bones × 3 emitters gives 6 instances, each at the effect's Offset.
					foreach (var emitter in emitters)
					{
						if (emitter.BoneList == null || emitter.Emitters == null) 
						{
							continue;
						}

						foreach (var bone in emitter.BoneList)
						{
							if (!boneMap.ContainsKey(bone))
							{
								continue;
							}

							foreach (var visualFxPrefab in emitter.Emitters)
							{
								// An emitter key missing from the loaded set is skipped, as with
								// the ContainsKey checks used for equipment.
								if (!loadedAssets.ContainsKey(visualFxPrefab))
								{
									continue;
								}
								var visualFxAsset = loadedAssets[visualFxPrefab];
								if (visualFxAsset == null || !visualFxAsset.ContainsType(typeof(GameObject)))
								{
									continue;
								}
								var fx = (GameObject) Object.Instantiate((GameObject) visualFxAsset.AssetByType(typeof(GameObject)));
								fx.transform.parent = boneMap[bone];
								fx.transform.localPosition = emitter.Offset.ToVector3();
								fx.transform.localRotation = Quaternion.identity;
							}
						}
					}
						
					// Memory and effect timings are stored only when the config has equipment; the
					// console log below runs for every build.
					ProfilingUtil.StoreMemoryUsageData(ProfilingMetric.CreateCharacter, "end_mem", battleHeroConfig.Character);
					ProfilingUtil.StoreLapData(ProfilingMetric.CreateCharacter, "equip_vfx_time", battleHeroConfig.Character);
				}

				// Final placement matches the pooled path: under the parent, uniform
				// CharacterScale, no rotation, zero local position, parent's layer.
				characterObject.transform.parent = parent.transform;
				float scale = battleHeroConfig.CharacterScale;
				characterObject.transform.localScale = new Vector3(scale, scale, scale);
				characterObject.transform.localRotation = Quaternion.identity;
				characterObject.transform.localPosition = Vector3.zero;
				characterObject.name = string.Format("{0}_{1}", battleHeroConfig.Character, battleHeroConfig.UniqueId);
				NGUITools.SetLayer(characterObject, parent.layer);

				ProfilingUtil.LogDataToConsole(ProfilingMetric.CreateCharacter, battleHeroConfig.Character);

				callback(battleHeroConfig, characterObject);
			});
		}

		/// <summary>
		/// Characters from this factory are HolBattleCharacter, which ReleaseCharacterGameObject
		/// below casts to.
		/// </summary>
		protected override IBattleCharacter CreateBattleCharacter()
		{
			return new HolBattleCharacter();
		}

		public override void ReleaseCharacterGameObject(IBattleCharacter battleCharacter)
		{
			// After the base release, the object goes to the pool under its config's CacheKey and
			// the character's reference is cleared so it no longer points at a pooled object.
			base.ReleaseCharacterGameObject(battleCharacter);

			var holCharacter = (HolBattleCharacter)battleCharacter;
			ReleaseCharacterGameObject(battleCharacter.BattleHeroConfig.CacheKey, holCharacter.gameObject);

			holCharacter.gameObject = null;
		}

		public override void ReleaseCharacterGameObject(string cacheKey, GameObject heroGameObject)
		{
			base.ReleaseCharacterGameObject(cacheKey, heroGameObject);

			if (!_configCache.ContainsKey(cacheKey)) 
				_configCache.Add(cacheKey, new Stack<GameObject>());
			
			// Animation state is flushed before deactivation so a reused instance starts clean.
			var animManager = heroGameObject.GetComponent<AnimationManager>();
			
			if (animManager != null)
			{
				animManager.Flush();
			}
			
			heroGameObject.SetActive(false);
			_configCache[cacheKey].Push(heroGameObject);			
		}

		/// <summary>
		/// True only while a built instance waits in the pool for this key; an existing but empty
		/// stack returns false.
		/// </summary>
		public bool IsCharacterPreloaded(string cacheKey) 
		{
			return _configCache.ContainsKey(cacheKey) && _configCache[cacheKey].Count() > 0;
		}

		public override void ClearCharacterCache()
		{
			base.ClearCharacterCache();

			// Destroys only pooled instances and drops every key; objects currently handed out and
			// the prefab cache are left alone.
			foreach(var stack in _configCache)
			{
				while(stack.Value.Count > 0)
				{
					var obj = stack.Value.Pop();
					Object.Destroy(obj);
				}
			}
			_configCache.Clear();
		}
	}
}
