/*
 * While EnableWarnings is set, dispatches the assigned memory-warning signal once every 10 frames.
 */
using UnityEngine;
using strange.extensions.injector;
using mastermind.hol.main;

namespace mastermind.hol.util
{
	/// <summary>
	/// Dispatches a memory warning every few frames while enabled. 
	/// </summary>
	public class DebugMemoryWarnings : MonoBehaviour {

		private int _warningTimeItervalFrames = 10; 

		private int _intervalFrameCounter; 

		// Public fields
		public bool EnableWarnings; 

		public MemoryWarningSignal MemoryWarningSignal;

		void Update()
		{
			if ( EnableWarnings ) 
			{
				_intervalFrameCounter++; 
				// The counter pauses while warnings are disabled. When they are enabled again, it
				// continues from where it stopped.
				if ( _intervalFrameCounter >= _warningTimeItervalFrames ) 
				{
					// When no signal is assigned, the dispatch is skipped but the counter still
					// resets below.
					if ( MemoryWarningSignal != null )
					{
						MemoryWarningSignal.Dispatch(); 
					}
					_intervalFrameCounter = 0; 
				}
			}		
		}
	}
}
