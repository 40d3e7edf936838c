using System;
using System.Collections.Generic;
using System.IO;
using Assets.scripts.mastermind.hol.common;
using mastermind.core.util;

namespace mastermind.hol.common
{
	public interface ILoadedAsset
	{
		void Load(Action<ILoadedAsset>callback);
		object AssetByType(Type type);
		bool ContainsType(Type type);
	}
}
