/*
 * While enabled, waits for InAppNotificationManager to initialize, then repeatedly updates the
 * count of each notification that needs it and flushes persistent notification data when needed.
 * Updates pause while a dungeon game mode is set.
 */
using mastermind.core.util;
using mastermind.hol.battle.model;
using mastermind.hol.gamedata.models.notifications;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.common
{
	class InAppNotificationBehavior : MonoBehaviour
	{
		protected void OnEnable()
		{
			StartCoroutine( UpdateNotifications() );
		}

		protected void OnDisable()
		{
			// Stopping here lets OnEnable start a fresh loop, including the initialization wait,
			// each time the component is re-enabled.
			StopAllCoroutines();
		}

		private IEnumerator UpdateNotifications()
		{
			while ( !InAppNotificationManager.Initialized )
			{
				yield return new WaitForSeconds( 1f );
			}

			yield return new WaitForSeconds( 1f );

			Stopwatch watch = new Stopwatch();
			{
				while ( true )
				{
					if ( DungeonModel.Instance != null && DungeonModel.Instance.GameMode != null )
					{
						yield return new WaitForSeconds( 2f );
						continue;
					}

					watch.Reset();
					watch.Start();
					foreach ( IInAppNotification ian in InAppNotificationManager.Root )
					{
						if ( ian.NeedsUpdate() )
						{
							ian.UpdateCount();

							// Once updates in a pass run past 10 ms, waits a second before
							// continuing, which spreads a long pass over time.
							if ( watch.ElapsedMilliseconds > 10 )
							{
								yield return new WaitForSeconds( 1f );
								watch.Reset();
								watch.Start();
							}
						}
					}

					yield return new WaitForSeconds( 2f );

					if ( PersistentIanData.Instance.NeedsFlush() )
					{
						PersistentIanData.Instance.Flush();
						yield return new WaitForSeconds( 2f );
					}
				}
			}
		}
	}
}
