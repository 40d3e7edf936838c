using Assets.scripts.privevel.UI;
using UnityEngine;

namespace Assets.scripts.privevel.hol.popups
{
    /// <summary>
    /// View holding the single button of the update popup.
    /// </summary>
    public class ClientUpdatedPopupView : PopupView
    {
        [SerializeField]
        public UIButton Button;
    }
}
