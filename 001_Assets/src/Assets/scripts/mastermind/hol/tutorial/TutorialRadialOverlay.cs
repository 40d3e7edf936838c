/*
 * Draws a full-screen darkening texture with a clear circle around the step's target.
 * PopulateTutorialStep turns the target into pixel coordinates on this widget and rebuilds the
 * texture when needed. CenterOverlay then repaints every pixel, fading from clear inside the
 * radius to half-transparent black across a 50-pixel band.
 */
namespace Assets.scripts.mastermind.hol.tutorial
{
    using Assets.scripts.mastermind.hol.tutorial.steps;
    using UnityEngine;

    public class TutorialRadialOverlay : MonoBehaviour
    {
        private Texture2D _tex;
        private float _gradiusSize;
        private Color _innerColor;
        private Color _overlayColor;
        private int _texWidth;
        private int _texHeight;

        public void PopulateTutorialStep(ITutorialStep step)
        {
            var position = step.TargetWorldPosition;
            position = NGUITools.FindCameraForLayer(this.gameObject.layer).WorldToViewportPoint(position);
            var w = this.GetComponent<UIWidget>();
            // Viewport coordinates run from 0 to 1 starting at the bottom left, so scaling by the
            // widget size gives pixels: x 0.5 on an 800-wide widget is pixel 400.
            position = new Vector3(w.width * position.x, w.height * position.y);
            var tutorialRadius = step.Tutorial.Radius;

            // A negative radius hides the overlay, but the texture below is still repainted.
            this.gameObject.SetActive(tutorialRadius >= 0);
            // Only a width change forces a new texture; a change in height alone keeps the old
            // one.
            if (this._tex == null || this._texWidth != w.width)
            {
                var texture = this.GetComponent<UITexture>();
                this._texWidth = w.width;
                this._texHeight = w.height;
                this._tex = new Texture2D(this._texWidth, this._texHeight);
                this._gradiusSize = 50;
                this._overlayColor = new Color(0, 0, 0, 0.5f);
                this._innerColor = new Color(0, 0, 0, 0);
                texture.mainTexture = this._tex;
            }

            this.CenterOverlay(new Vector2(position.x, position.y), tutorialRadius);
        }

        private void CenterOverlay(Vector2 center, float radius)
        {
            var outerRange = radius + _gradiusSize;

            for (int u = 0; u < this._texWidth; u++)
            {
                for (int v = 0; v < this._texHeight; v++)
                {
                    var d = Vector3.Distance(new Vector3(u, v), center);
                    if (d > outerRange)
                    {
                        this._tex.SetPixel(u, v, this._overlayColor);
                    }
                    else if (d > radius)
                    {
                        // t grows from 0 at the circle edge to 1 at the outer edge of the band.
                        // Radius 100 and distance 125 give t 0.25, so alpha is 0.125.
                        var t = (d - radius) / (outerRange - radius);
                        this._tex.SetPixel(u, v, Color.Lerp(this._innerColor, this._overlayColor, t));
                    }
                    else
                    {
                        this._tex.SetPixel(u, v, this._innerColor);
                    }
                }
            }

            this._tex.Apply();
        }
    }
}
