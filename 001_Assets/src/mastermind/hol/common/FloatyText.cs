/*
 * Animates one piece of floating text. Float sets the label, optional style and icon, applies
 * Offset and builds alpha and scale curves from the inspector values. Update then raises, fades
 * and scales the text each frame until its lifetime ends, and at that point hands it to
 * FloatyTextManager.CleanUpFloatyText, which destroys its parent container. Unless set beforehand,
 * the lifetime is the latest end time among the four phases.
 */
using System.Linq;

using Assets.scripts.mastermind.hol.common;
using Assets.scripts.mastermind.UI;
using UnityEngine;

namespace mastermind.hol.common
{
	public class FloatyText : MonoBehaviour
	{
		/// <summary>
		/// Generic label for floating text.
		/// </summary>
		[ SerializeField ]
		public UILabel Label;

		/// <summary>
		/// Sprite for floating text.
		/// </summary>
		[ SerializeField ]
		public UISprite Icon;

		[ SerializeField ]
		public bool LoadIconFromBundles = false;


		public Vector3 Offset;

		public float RiseSpeed;

		public float FadeInStartAlpha;
		public float FadeInEndAlpha;
		public float FadeInEndTime;

		public float FadeOutStartTime;
		public float FadeOutEndTime;
		public float FadeOutStartAlpha;
		public float FadeOutEndAlpha;

		public float ScaleInStartScale;
		public float ScaleInEndScale;
		public float ScaleInEndTime;

		public float ScaleOutStartTime;
		public float ScaleOutEndTime;
		public float ScaleOutStartScale;
		public float ScaleOutEndScale;

		public bool LinearCurve = true;
		[ HideInInspector ]
		public AnimationCurve AlphaCurve;
		[ HideInInspector ]
		public AnimationCurve ScaleCurve;

		/// <summary>
		/// Seconds since Float was called; the alpha and scale curves are sampled at this time.
		/// </summary>
		private float _age;

		/// <summary>
		/// Captured in Float so scale curve values are relative: 1 keeps the original size and 0.5
		/// halves it.
		/// </summary>
		private Vector3 _startSize;

		private bool _floating;

		/// <summary>
		/// Zero means Float computes the lifetime. For example, end times of 0.2 for fade-in, 1.5
		/// for fade-out, 0.3 for scale-in and 1.2 for scale-out give 1.5 seconds.
		/// </summary>
		private float _lifetimeSeconds = 0.0f;
		/// <summary>
		/// When true, Float leaves the position unchanged instead of adding Offset.
		/// </summary>
		private bool _testScene = false;

		public void Float( string message, string icon = "", string mmStyle = "" )
		{
			Label.text = message;
			_startSize = transform.localScale;

#pragma warning disable 618
			if ( !string.IsNullOrEmpty( mmStyle ) )
			{
				Label.GetComponent<MMStyledComponent>().LabelStyle = mmStyle;
			}
#pragma warning restore 618

			if ( !_testScene )
			{
				transform.localPosition += Offset;
			}

			// Only computed while unset, so a value set earlier is kept.
			if ( _lifetimeSeconds < float.Epsilon )
			{
				_lifetimeSeconds = Mathf.Max( FadeInEndTime, FadeOutEndTime, ScaleInEndTime, ScaleOutEndTime );
			}

			if ( !string.IsNullOrEmpty( icon ) )
			{
				if ( LoadIconFromBundles )
				{
					// The atlas arrives through a callback, so the sprite and anchors are set only
					// once it has loaded.
					AtlasLoader.Instance.LoadAtlasForSprite( icon, ( UIAtlas atlas ) =>
					{
						Icon.atlas = atlas;	
						Icon.spriteName = icon;
						// Keeps the left anchor and puts the right anchor one icon width further,
						// so the anchored icon keeps its current width.
						int old = Icon.leftAnchor.absolute;
						int width = old + Icon.width;

						Icon.leftAnchor.absolute = old;
						Icon.rightAnchor.absolute = width;
					} );
				}
				else
				{
					Icon.spriteName = icon;
					int old = Icon.leftAnchor.absolute;

					// Resizes the sprite to its native pixel size first, so the width read next is
					// the sprite's own width.
					Icon.MakePixelPerfect();

					int width = old + Icon.width;

					Icon.leftAnchor.absolute = old;
					Icon.rightAnchor.absolute = width;
				}
			}

			CreateCurveFromData();

			_floating = true;
		}

		private void Update()
		{
			if ( _floating )
			{
				if ( _age < _lifetimeSeconds )
				{
					UpdateAlpha( _age );
					UpdatePosition( Time.deltaTime );
					UpdateScale( _age );
				}
				else
				{
					FloatyTextManager.CleanUpFloatyText( this );
				}

				// Age advances after sampling, so the first frame samples the curves at zero.
				_age += Time.deltaTime;
			}
		}

		private void UpdateAlpha( float age )
		{
			float alpha = AlphaCurve.Evaluate( age );

			Color textColor = Label.color;
			textColor.a = alpha;
			Label.color = textColor;

			if ( Icon != null )
			{
				textColor = Icon.color;
				textColor.a = alpha;
				Icon.color = textColor;
			}
		}

		private void UpdatePosition( float deltaTime )
		{
			float positionOffset = RiseSpeed * deltaTime;
			// Only a positive step moves the text, so a zero or negative RiseSpeed leaves it in
			// place.
			if ( positionOffset > float.Epsilon )
			{
				transform.Translate( 0f, RiseSpeed * deltaTime, 0f );
			}
		}

		private void UpdateScale( float age )
		{
			float scale = ScaleCurve.Evaluate( age );

			transform.localScale = _startSize * scale;
		}

		/// <summary>
		/// Builds four keys for each curve: start, fade-in or scale-in end, fade-out or scale-out
		/// start, and end. With LinearCurve the tangents equal each segment's slope, so those
		/// segments are straight; otherwise all tangents are flat and the segments ease. For
		/// example, alpha 0 to 1 over a 0.25 second fade-in gives a slope of 4.
		/// </summary>
		private void CreateCurveFromData()
		{
			float fadeInSlope = 0f;
			float fadeOutSlope = 0f;
			float scaleInSlope = 0f;
			float scaleOutSlope = 0f;

			if ( LinearCurve )
			{
				fadeInSlope = ( FadeInEndAlpha - FadeInStartAlpha ) / FadeInEndTime;
				fadeOutSlope = ( FadeOutEndAlpha - FadeOutStartAlpha ) / ( FadeOutEndTime - FadeOutStartTime );
				scaleInSlope = ( ScaleInEndScale - ScaleInStartScale ) / ScaleInEndTime;
				scaleOutSlope = ( ScaleOutEndScale - ScaleOutStartScale ) / ( ScaleOutEndTime - ScaleOutStartTime );
			}

			Keyframe alphaKey1 = new Keyframe( 0f, FadeInStartAlpha, 0, fadeInSlope );
			Keyframe alphaKey2 = new Keyframe( FadeInEndTime, FadeInEndAlpha, fadeInSlope, 0 );
			Keyframe alphaKey3 = new Keyframe( FadeOutStartTime, FadeOutStartAlpha, 0, fadeOutSlope );
			Keyframe alphaKey4 = new Keyframe( FadeOutEndTime, FadeOutEndAlpha, fadeOutSlope, 0 );
			AlphaCurve = new AnimationCurve( alphaKey1, alphaKey2, alphaKey3, alphaKey4 );

			Keyframe scaleKey1 = new Keyframe( 0f, ScaleInStartScale, 0, scaleInSlope );
			Keyframe scaleKey2 = new Keyframe( ScaleInEndTime, ScaleInEndScale, scaleInSlope, 0 );
			Keyframe scaleKey3 = new Keyframe( ScaleOutStartTime, ScaleOutStartScale, 0, scaleOutSlope );
			Keyframe scaleKey4 = new Keyframe( ScaleOutEndTime, ScaleOutEndScale, scaleOutSlope, 0 );
			ScaleCurve = new AnimationCurve( scaleKey1, scaleKey2, scaleKey3, scaleKey4 );
		}
	}
}
