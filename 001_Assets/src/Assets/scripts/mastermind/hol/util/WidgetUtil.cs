/*
 * Extension and static helpers for NGUI widgets and game objects: clear a parent's children, fit a
 * sprite into a box, set alpha, and read or move local x and y. Each position setter rebuilds
 * localPosition from the current one and keeps the components it isn't given, so SetYPos keeps x
 * and z and SetXYPos keeps z. RewardPopupView empties its tables with ClearChildren before each
 * result.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.util
{
    /// <summary>
    /// Small layout helpers for NGUI widgets and their game objects; positions are local.
    /// </summary>
    public static class WidgetUtil
    {
        /// <summary>
        /// Detaches and destroys every child, so the parent counts none at once.
        /// </summary>
        public static void ClearChildren(this GameObject parent)
        {
            // Children are gathered first because NGUITools.Destroy may detach each one, which
            // would disturb walking the transform while destroying.
            List<Transform> children = new List<Transform>();
            foreach (Transform child in parent.transform)
            {
                children.Add(child);
            }
            foreach (Transform child in children)
            {
                NGUITools.Destroy(child.gameObject);
            }
        }

        /// <summary>
        /// Scales the sprite to fit inside maxWidth by maxHeight, keeping its aspect ratio.
        /// </summary>
        public static void AspectFit(this UISprite sprite, float maxWidth, float maxHeight)
        {
            // A zero or negative size would give an infinite or negative scale, so such a sprite
            // is left unchanged.
            if (sprite.width <= 0 || sprite.height <= 0)
            {
                return;
            }
            // The tighter ratio wins: 200x100 into 100x100 gives min(0.5, 1) = 0.5, so 100x50. It
            // can also grow: 50x25 into 100x100 gives min(2, 4) = 2, so 100x50.
            float scale = Mathf.Min(maxWidth / sprite.width, maxHeight / sprite.height);
            int width = Mathf.RoundToInt(sprite.width * scale);
            int height = Mathf.RoundToInt(sprite.height * scale);
            sprite.width = width;
            sprite.height = height;
        }

        public static void SetAlpha(this UIWidget widget, float alpha)
        {
            widget.alpha = alpha;
        }

        public static float GetX(UIWidget widget)
        {
            return widget.transform.localPosition.x;
        }

        /// <summary>
        /// GetX and SetXPos are plain static methods, not extensions, so they are called as
        /// WidgetUtil.SetXPos(go, x).
        /// </summary>
        public static void SetXPos(GameObject go, float x)
        {
            Vector3 position = go.transform.localPosition;
            go.transform.localPosition = new Vector3(x, position.y, position.z);
        }

        public static void SetYPos(this GameObject go, float y)
        {
            Vector3 position = go.transform.localPosition;
            go.transform.localPosition = new Vector3(position.x, y, position.z);
        }

        public static void SetXYPos(this GameObject go, float x, float y)
        {
            go.transform.localPosition = new Vector3(x, y, go.transform.localPosition.z);
        }

        public static void SetY(this UIWidget widget, float y)
        {
            SetYPos(widget.gameObject, y);
        }

        public static void SetXY(this UIWidget widget, float x, float y)
        {
            widget.gameObject.SetXYPos(x, y);
        }
    }
}
