using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.vip.prefabs
{
    /// <summary>
    /// The VIP tile at the end of the home screen's daily rewards: the player's VIP badge, which
    /// opens the VIP popup.
    /// </summary>
    public class VipHomeButtonView : View
    {
        [SerializeField]
        public UIButton Button;
        [SerializeField]
        public VipIconBehavior VipIcon;
    }
}
