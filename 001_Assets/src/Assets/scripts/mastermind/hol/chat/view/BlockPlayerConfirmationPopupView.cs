/*
 * Popup exposing the OK button and the title and message labels that the block-confirmation
 * command fills and wires.
 */
using Assets.scripts.mastermind.UI;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.chat.view
{
	public class BlockPlayerConfirmationPopupView : PopupView
	{
		[SerializeField]		
		public UIButton OkButton;
		[SerializeField]		
		public UILabel TitleLabel;
		[SerializeField]		
		public UILabel MessageLabel;
		
	}
}
