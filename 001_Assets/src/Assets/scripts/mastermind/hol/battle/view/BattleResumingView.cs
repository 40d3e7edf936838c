/*
 * A MonoBehaviour with no fields and no behaviour beyond its empty constructor.
 */
using UnityEngine;

namespace Assets.scripts.mastermind.hol.battle.view
{
	public class BattleResumingView : MonoBehaviour 
	{
        public BattleResumingView()
        {}
    }
}
