using Assets.scripts.mastermind.hol.common;
using UnityEngine;

namespace Assets.scripts.mastermind.UI
{
	/// <summary>
	/// Sets the sprite of this object's UISprite once the atlas that holds it has loaded. Only
	/// the newest request is applied, so a slow atlas cannot overwrite a later sprite.
	/// </summary>
	public class MMAsyncSprite : MonoBehaviour
	{
		private string _requestedSpriteName;

		public void PopulateAsyncSprite(string spriteName)
		{
			_requestedSpriteName = spriteName;
			UISprite sprite = GetComponent<UISprite>() ?? gameObject.AddComponent<UISprite>();
			AtlasLoader.Instance.LoadCachedAtlasForSprite(spriteName, (atlas, cached) =>
			{
				if (this == null || _requestedSpriteName != spriteName)
				{
					return;
				}
				sprite.atlas = atlas;
				sprite.spriteName = spriteName;
			});
		}
	}
}
