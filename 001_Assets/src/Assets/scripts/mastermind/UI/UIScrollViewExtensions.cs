/*
 * Scrolls an NGUI scroll view to a grid or table item: the child index becomes a row, the row is
 * divided by the row count, and the view moves that fraction of its bounds from its reset
 * position.
 */
using System;
using UnityEngine;

namespace Assets.scripts.mastermind.UI
{
    public static class UIScrollViewExtensions
    {
        public static void ScrollToObject(this UIScrollView scrollView, UIGrid grid, GameObject gameObject)
        {
            int index = grid.GetIndex(gameObject.transform);
            ScrollToIndex(scrollView, grid, index);
        }

        public static void ScrollToIndex(this UIScrollView scrollView, UIGrid grid, int index)
        {
            // For example maxPerLine 3, index 7 and 10 children give row 2 of 4 rows, so movePct
            // is 0.5; a maxPerLine of 0 counts one item per row.
            float row = grid.maxPerLine > 0 ? (float)Math.Floor((float)index / grid.maxPerLine) : index;
            // Math.Max keeps at least one row, so an empty grid does not divide by zero.
            float numRows = Math.Max(1, grid.maxPerLine > 0 ? (float)Math.Ceiling((float)grid.transform.childCount / grid.maxPerLine) : grid.transform.childCount);
            float movePct = row / numRows;
            ScrollToPercent(scrollView, movePct);
        }

        public static void ScrollToIndex(this UIScrollView scrollView, UITable table, int index)
        {
            float row = table.columns > 0 ? (float)Math.Floor((float)index / table.columns) : index;
            float numRows = Math.Max(1, table.columns > 0 ? (float)Math.Ceiling((float)table.transform.childCount / table.columns) : table.transform.childCount);
            float movePct = row / numRows;
            ScrollToPercent(scrollView, movePct);
        }

        public static void ScrollToPercent(this UIScrollView scrollView, float movePct)
        {
            // Resetting first makes each call absolute instead of adding to the previous scroll.
            scrollView.ResetPosition();

            if(scrollView.movement == UIScrollView.Movement.Horizontal)
            {
                scrollView.MoveRelative(new Vector3(-scrollView.bounds.size.x * movePct, 0, 0));
            }
            else
            {
                scrollView.MoveRelative(new Vector3(0, scrollView.bounds.size.y * movePct, 0));
            }
        }
    }
}
