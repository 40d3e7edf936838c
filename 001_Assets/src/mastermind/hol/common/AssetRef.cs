/*
 * Describes one asset as a path and a type, read from JSON under asset_path and asset_type, with
 * the type enum parsed through HolEnumConverter. EAssetTypeToTypeOf maps that enum to the Unity
 * type to request.
 */
using mastermind.hol.gamedata.util;
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace mastermind.hol.common
{
	public class AssetRef
	{
		[JsonConverter(typeof(HolEnumConverter))]
		public enum EAssetType { Mesh, Material, Texture2D, JSON, TextAsset, GameObject, CharacterController, AnimationClip };

		public AssetRef()
		{

		}
		[JsonProperty("asset_path")]
		public string AssetPath { get; set; }
		[JsonProperty("asset_type")]
		public EAssetType AssetType { get; set; }

		public static Type EAssetTypeToTypeOf(EAssetType e)
		{
			// JSON and TextAsset both map to TextAsset; a value outside the listed members returns
			// null.
			switch (e) {
				case EAssetType.Mesh:
					return typeof(Mesh);
				case EAssetType.Material:
					return typeof(Material);
				case EAssetType.Texture2D:
					return typeof(Texture2D);
				case EAssetType.JSON:
				case EAssetType.TextAsset:
					return typeof(TextAsset);
				case EAssetType.GameObject:
					return typeof(GameObject);
				case EAssetType.CharacterController:
					return typeof(CharacterController);
				case EAssetType.AnimationClip:
					return typeof(AnimationClip);
				default:
					return null;
			}
		}
	}		
}
