/*
 * Gives placeholder map positions to dungeon groups that have none: each such group's first
 * dungeon gets one location on a 200-unit circle around start, in the XZ plane.
 */
using System.Collections.Generic;
using System.Linq;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.dungeon;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.worldmap.common
{
	public static class WorldMapUtil
	{
		public static void InitializeFakePositions(MMVector3 start, List<List<IStaticDungeon>> dungeonGroups)
		{
			var radius = 200.0f;
			var angle = 0.0f;
			foreach (var dungeonGroup in dungeonGroups)
			{
				if (dungeonGroup.First().WorldLocations == null || dungeonGroup.First().WorldLocations.Count == 0)
				{
					dungeonGroup.First().WorldLocations = new List<IStaticWorldLocation> { new StaticWorldLocation{
						Position = start + new MMVector3(radius * Mathf.Cos(angle), 0, radius * Mathf.Sin(angle)) } };
					// The angle advances only when a location is assigned, so four bare groups
					// land at 0, 90, 180 and 270 degrees. Every group must be non-empty for
					// First().
					angle += 2*Mathf.PI / dungeonGroups.Count;
				}
			}
		}
	}
}
