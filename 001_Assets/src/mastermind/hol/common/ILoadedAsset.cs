/*
 * Declares a loadable asset that answers lookups by runtime type.
 */
using System;

namespace mastermind.hol.common
{
	public interface ILoadedAsset
	{
		void Load(Action<ILoadedAsset>callback);
		object AssetByType(Type type);
		bool ContainsType(Type type);
	}
}
