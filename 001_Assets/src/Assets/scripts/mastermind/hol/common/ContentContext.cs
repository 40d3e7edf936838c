/*
 * Declares a content context, a BaseContext started with both the MANUAL_MAPPING and MANUAL_LAUNCH
 * flags set.
 */
using mastermind.hol.main;

using UnityEngine;

using strange.extensions.context.api;

namespace Assets.scripts.mastermind.hol.common
{
	public class ContentContext : BaseContext
	{
		public ContentContext( MonoBehaviour contextView )
			: base( contextView, ContextStartupFlags.MANUAL_MAPPING | ContextStartupFlags.MANUAL_LAUNCH )
		{
		}
	}
}
