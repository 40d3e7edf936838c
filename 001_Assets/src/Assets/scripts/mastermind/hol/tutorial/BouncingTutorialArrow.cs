/*
 * Shows tutorial arrows in two ways: BouncingTutorialArrow moves an arrow object back and forth
 * along one direction, working out its start and end positions once in Start and restarting the
 * looping tween on each later enable. TutorialArrowView is called once per tutorial step to pick,
 * mirror and place an arrow sprite beside the step's target point.
 */
using Assets.scripts.mastermind.hol.tutorial;
using Assets.scripts.mastermind.hol.tutorial.steps;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.hol.gamedata.models.tutorial;

using UnityEngine;

namespace Assets.scripts.mastermind.hol.tutorial
{
    public class BouncingTutorialArrow : MonoBehaviour
    {
        /// <summary>
        /// Bounce distance in the arrow's local units.
        /// </summary>
        private const float _offset = 25;

        [SerializeField]
        public TutorialArrowDirection Direction;
        [SerializeField]
        public GameObject Arrow;

        private Vector3 _startingPosition;
        private Vector3 _endingPosition;
        private bool _started;

        /// <summary>
        /// Unity calls OnEnable before Start on first activation, so setup and the first bounce
        /// happen here; the _started flag makes a repeat call do nothing.
        /// </summary>
        protected void Start()
        {
            if (_started)
            {
                return;
            }

            _startingPosition = Arrow.transform.localPosition;

            // Only x and y are copied, so z ends at 0; a direction other than these four leaves
            // the end equal to the start and the arrow stays still.
            _endingPosition = _startingPosition;
            if (Direction == TutorialArrowDirection.Right)
            {
                _endingPosition = new Vector3(_endingPosition.x + _offset, _endingPosition.y);
            }
            else if (Direction == TutorialArrowDirection.Left)
            {
                _endingPosition = new Vector3(_endingPosition.x - _offset, _endingPosition.y);
            }
            else if (Direction == TutorialArrowDirection.Up)
            {
                _endingPosition = new Vector3(_endingPosition.x, _endingPosition.y + _offset);
            }
            else if (Direction == TutorialArrowDirection.Down)
            {
                _endingPosition = new Vector3(_endingPosition.x, _endingPosition.y - _offset);
            }

            _started = true;

            Bounce();
        }

        /// <summary>
        /// Before Start has run the positions are unset, so a restart waits for setup.
        /// </summary>
        protected void OnEnable()
        {
            if (_started)
            {
                Bounce();
            }
        }

        private void Bounce()
        {
            // Snapping back to the start first makes every restart begin at the same point, even
            // after a disable mid-bounce; PingPong then runs the tween out and back repeatedly.
            Arrow.transform.localPosition = _startingPosition;
            TweenPosition tween = TweenUtil.Tween<TweenPosition, Vector3>(Arrow,
                                                                          _startingPosition, _endingPosition, 1, 0,
                                                                          UITweener.Method.EaseInOut, null);

            tween.style = UITweener.Style.PingPong;
        }
    }

    public class TutorialArrowView : MonoBehaviour
    {
        [SerializeField]
        public UISprite ArrowSprite;

        /// <summary>
        /// The arrow is pushed half a sprite width from the target on the side it sits, then
        /// shifted by the step's offset, with offset.y always subtracted; e.g. Right with width 60,
        /// zero offset and target at local (100,50) lands at (130,50). Any other direction hides
        /// the sprite.
        /// </summary>
        public void PopulateTutorialStep(ITutorialStep step)
        {
            var direction = step.Tutorial.ArrowDirection;
            var offset = step.Tutorial.ArrowOffset;
            var position = step.TargetWorldPosition;

            transform.localPosition = Vector3.zero; //reset the arrow holder to be at the transform's position
            // The target is converted into the holder's space now that the holder sits at its
            // parent's origin, so the localPosition set below is measured from that same point.
            position = transform.InverseTransformPoint(position);
            ArrowSprite.gameObject.SetActive(true);
            if (direction == TutorialArrowDirection.Right)
            {
                ArrowSprite.spriteName = "icon_tutorial_arrow_left";
                ArrowSprite.flip = UIBasicSprite.Flip.Nothing;
                transform.localPosition = new Vector3(position.x + (ArrowSprite.width * 0.5f) + offset.x, position.y - offset.y);
            }
            else if (direction == TutorialArrowDirection.Left)
            {
                ArrowSprite.spriteName = "icon_tutorial_arrow_left";
                ArrowSprite.flip = UIBasicSprite.Flip.Horizontally;
                transform.localPosition = new Vector3(position.x - (ArrowSprite.width * 0.5f) + offset.x, position.y - offset.y);
            }
            else if (direction == TutorialArrowDirection.Up)
            {
                ArrowSprite.spriteName = "icon_tutorial_arrow_up";
                ArrowSprite.flip = UIBasicSprite.Flip.Nothing;
                transform.localPosition = new Vector3(position.x + offset.x, position.y - (ArrowSprite.width * 0.5f) - offset.y);
            }
            else if (direction == TutorialArrowDirection.Down)
            {
                ArrowSprite.spriteName = "icon_tutorial_arrow_down";
                ArrowSprite.flip = UIBasicSprite.Flip.Nothing;
                transform.localPosition = new Vector3(position.x + offset.x, position.y + (ArrowSprite.width * 0.5f) - offset.y);
            }
            else
            {
                ArrowSprite.gameObject.SetActive(false);
            }
        }
    }
}
