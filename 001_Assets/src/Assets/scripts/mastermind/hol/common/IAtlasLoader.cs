/*
 * Hands the atlas holding a named sprite to a callback; the cached variant adds a bool.
 */
using System;

namespace Assets.scripts.mastermind.hol.common
{
	public interface IAtlasLoader
	{
		void LoadAtlasForSprite(string spriteName, Action<UIAtlas>callback);
		void LoadCachedAtlasForSprite(string spriteName, Action<UIAtlas, bool>callback);
	}
}
