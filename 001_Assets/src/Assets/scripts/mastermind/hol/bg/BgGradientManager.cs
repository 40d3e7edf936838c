/*
 * Shows and hides a gradient background by fading its alpha with TweenUtil. The object is switched
 * on before a fade in, and switched off only when the fade out completes.
 */
using UnityEngine;
using Assets.scripts.mastermind.hol.util;

namespace Assets.scripts.mastermind.hol.bg
{
    public class BgGradientManager : MonoBehaviour, IBgGradientManager
    {
		private const float BG_OPACITY = 1f;
		private const float GRADIENT_TWEEN_TIME = 0.1f;
		private const float EASE_IN_TIME = 0.001f;
		
		[SerializeField]
		public UISprite Gradient;
		
		bool _showing;
		
		protected void Start()
		{
			_showing = false;
			gameObject.SetActive(false);
		}
		
		public void SetVisible(bool showGradient)
		{
			// Repeated calls with the current state do nothing, so an ongoing fade is not
			// restarted.
			if(_showing != showGradient)
			{
				_showing = showGradient;
				
				if(showGradient)
				{
					gameObject.SetActive(true);
					gameObject.GetComponentInChildren<UIPanel>().depth = -1;
					TweenUtil.TweenAlpha(gameObject, BG_OPACITY, GRADIENT_TWEEN_TIME, EASE_IN_TIME);
				}
				else
				{
					TweenUtil.TweenAlpha(gameObject, 0f, GRADIENT_TWEEN_TIME, EASE_IN_TIME, delegate(){ gameObject.SetActive(false); });
				}
			}
		}
	}
}
