/*
 * Shows a long or endless list in an NGUI scroll view using only enough cell objects to cover the
 * panel plus a buffer, recycling them as the clip offset changes. Initialize must run first: it
 * builds the grid layout, sizes the pool and subscribes to clip moves. Each move then goes through
 * UpdateScrollIndex, which asks the layout which grid positions to show, frees cells that left and
 * fills new positions through the provider; SnapTo and ScrollTo drive the same path by setting the
 * offset themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using mastermind.core.util;

 namespace Assets.scripts.mastermind.UI.wraptest {

	/// <summary>
	/// Column and row of a grid cell; rows grow downward and may be negative in padded or
	/// bottom-anchored grids. Used as a dictionary key and with List.Contains, so equality is the
	/// default struct comparison of Column and Row.
	/// </summary>
	public struct MMWrapViewIndex {
		public int Column;
		public int Row;
		public MMWrapViewIndex(int column, int row) {
			Column = column;
			Row = row;
		}

		public override string ToString () {
			return string.Format("({0},{1})",Column,Row);
		}
	}

	public class MMWrapView : MonoBehaviour  {

		public OnInitializeComplete OnInitializeComplete;
		public OnSnapToItem OnSnapToItem;
		public OnScrollToItem OnScrollToItem;

        
		[SerializeField]
        public UIScrollView ScrollView;
		[SerializeField]
        public GameObject CellPrefab;
		[SerializeField]
        public int NumColumns;
		[SerializeField]
        public int NumRows;
		/// <summary>
		/// When false, positions outside the layout's bounds are dropped on every update; when
		/// true, all padded positions are kept and shown.
		/// </summary>
		[SerializeField]
        public bool InfiniteScroll;
		Bounds _cellBounds;
		Bounds _scrollBounds;

		List<GameObject> _cellPool;
		int _bufferSize;
		
		IMMWrapViewProvider _wrapViewProvider;

		/// <summary>
		/// Live cells keyed by the grid position they show; cells move between this map and
		/// _cellPool as they are freed and reused.
		/// </summary>
		Dictionary<MMWrapViewIndex, GameObject> _cellToIndexMapping;

		IMMWrapViewLayout _layout;

		Vector2? _startingClipOffset = null;

		public void Initialize (IMMWrapViewProvider wrapView, int bufferSize = 2) {

            // make sure listener removed so we don't get infinite loop on the next ResetPosition call
            ScrollView.panel.onClipMove -= this.OnClipMove;

			// Recorded on the first Initialize and restored on later ones, so re-initializing
			// starts from the same scroll position.
			if (_startingClipOffset == null) {
				_startingClipOffset = ScrollView.panel.clipOffset;
			} else {
				ScrollView.panel.clipOffset  = _startingClipOffset.Value;
			}

			_bufferSize = bufferSize;

			if (_cellToIndexMapping != null) {
				foreach (var cell in _cellToIndexMapping.Values) {
					Destroy(cell);
				}
			}

			if (_cellPool != null) {
				_cellPool.ForEach(cell => Destroy(cell));
			}

			_cellToIndexMapping = new Dictionary<MMWrapViewIndex, GameObject>();

			// The cell size starts from the prefab and is re-read from each cell as CellForIndex
			// configures it, so all cells should share one size.
			_cellBounds = CellPrefab.GetComponent<UIWidget>().CalculateBounds();

			_scrollBounds = new Bounds(Vector3.zero, new Vector3(ScrollView.panel.width, ScrollView.panel.height));

            ScrollView.ResetPosition();

			_wrapViewProvider = wrapView;

			_layout = new MMGridLayout(NumColumns, NumRows, ScrollView.movement, ScrollView.contentPivot);

			// The pool starts with one cell per padded position at the current offset;
			// CellForIndex adds more if a later update needs them.
			var indicies = GetPoolIndicies(ScrollView.panel.clipOffset);

			_cellPool = new List<GameObject>();

			for(var i = 0; i < indicies.Count; i++) {
				AddElementToPool(_cellPool);
			}

            ScrollView.panel.onClipMove += this.OnClipMove;

			// updates the current clip offsets so cells are refreshed
			OnClipMove(ScrollView.panel);

			if (OnInitializeComplete != null) {
				OnInitializeComplete();
			}
		}

		/// <summary>
		/// Creates an inactive copy of CellPrefab under the scroll view and appends it to
		/// _cellPool.
		/// </summary>
		void AddElementToPool (List<GameObject> pool) {
			var go = NGUITools.AddChild(ScrollView.gameObject, CellPrefab);
			go.SetActive(false);			
			_cellPool.Add(go);
		}

		/// <summary>
		/// Shrinks the panel to fit the active children when they need at least one cell less than
		/// it holds. Vertical example: 5 active cells in 2 columns need 3 rows, 300 with 100-high
		/// cells, and a 500-high panel (300+100 &lt;= 500) shrinks by 200. An anchored panel moves
		/// the anchor on the side away from its parent's pivot, or half on each side for middle
		/// pivots; an unanchored one gets a new rect.
		/// </summary>
		void ShrinkScrollViewToContent() {
			#region get total elements in scroll view
			var count = 0;
			foreach(Transform child in ScrollView.transform) {
				if(child.gameObject.activeSelf) {
					count += 1;
				}
			}
			#endregion

			
			if(ScrollView.movement == UIScrollView.Movement.Vertical) {
                var numRows = Mathf.CeilToInt((float)count / NumColumns);
                var heightNeeded = (int)_cellBounds.size.y * numRows;
                if (heightNeeded + _cellBounds.size.y <= ScrollView.panel.height)
                {
                    if (ScrollView.panel.isAnchored)
                    {
                        var diffNeeded = (int)ScrollView.panel.height - heightNeeded;
                        UIWidget parent = ScrollView.transform.parent.GetComponent<UIWidget>();

                        if (parent.pivot == UIWidget.Pivot.Top ||
                            parent.pivot == UIWidget.Pivot.TopLeft ||
                            parent.pivot == UIWidget.Pivot.TopRight)
                        {
                            ScrollView.panel.bottomAnchor.absolute += diffNeeded;
                        }
                        else if (parent.pivot == UIWidget.Pivot.Bottom ||
                            parent.pivot == UIWidget.Pivot.BottomLeft ||
                            parent.pivot == UIWidget.Pivot.BottomRight)
                        {
                            ScrollView.panel.topAnchor.absolute -= diffNeeded;
                        }
                        else
                        {
                            ScrollView.panel.bottomAnchor.absolute += diffNeeded / 2;
                            ScrollView.panel.topAnchor.absolute -= diffNeeded / 2;
                        }
                    }
                    else
                    {
                        ScrollView.panel.SetRect(0, 0, ScrollView.panel.width, heightNeeded);
                        ScrollView.InvalidateBounds();
                    }

                    ScrollView.UpdatePosition();
                }
			} else {
				var numCols = Mathf.CeilToInt((float)count / NumRows);
                var widthNeeded = (int)_cellBounds.size.x * numCols;
                if (widthNeeded + _cellBounds.size.x <= ScrollView.panel.width)
                {
                    if (ScrollView.panel.isAnchored)
                    {
                        var diffNeeded = (int)ScrollView.panel.width - widthNeeded;
                        UIWidget parent = ScrollView.transform.parent.GetComponent<UIWidget>();

                        if (parent.pivot == UIWidget.Pivot.Right ||
                            parent.pivot == UIWidget.Pivot.BottomRight ||
                            parent.pivot == UIWidget.Pivot.TopRight)
                        {
                            ScrollView.panel.leftAnchor.absolute += diffNeeded;
                        }
                        else if (parent.pivot == UIWidget.Pivot.Left ||
                            parent.pivot == UIWidget.Pivot.BottomLeft ||
                            parent.pivot == UIWidget.Pivot.TopLeft)
                        {
                            ScrollView.panel.rightAnchor.absolute -= diffNeeded;
                        }
                        else
                        {
                            ScrollView.panel.leftAnchor.absolute += diffNeeded / 2;
                            ScrollView.panel.rightAnchor.absolute -= diffNeeded / 2;
                        }
                    }
                    else
                    {
                        ScrollView.panel.SetRect(0, 0, widthNeeded, ScrollView.panel.height);
                        ScrollView.InvalidateBounds();
                    }

                    ScrollView.UpdatePosition();
                }
			}
		}

		/// <summary>
		/// With no index it snaps to the first row: row 0 for top content, MaxRow for bottom
		/// content, which is only set once the layout has computed its bounds.
		/// </summary>
		public void SnapTo(MMWrapViewIndex? index = null) {
			MMWrapViewIndex finalIndex;

			if (index != null) {
				finalIndex = index.Value;
			} else {
                switch (ScrollView.contentPivot)
                {
                    case UIWidget.Pivot.TopLeft:
					case UIWidget.Pivot.Top: 
					case UIWidget.Pivot.TopRight:
					case UIWidget.Pivot.Left:
					case UIWidget.Pivot.Center:
					case UIWidget.Pivot.Right:
					default:
						finalIndex = new MMWrapViewIndex(0,0);
						break;
                    case UIWidget.Pivot.BottomLeft:
                    case UIWidget.Pivot.Bottom:
						finalIndex = new MMWrapViewIndex(0, _layout.MaxRow);
						break;
				}
			}

			var cellPivot = CellPrefab.GetComponent<UIWidget>().pivot;

			var position = _layout.PositionForIndex(finalIndex, 
				_cellBounds,
				cellPivot,
				_scrollBounds);

			// PositionForIndex gives a center-pivot cell's middle; shifting back half a cell gives
			// its top-left corner, the clip offset that puts the cell first in view. Row 3 with
			// 100-high cells gives y -300, and GetVisibleIndicies then starts at row 3.
			if (cellPivot == UIWidget.Pivot.Center) {
				position = new Vector2(position.x - _cellBounds.size.x * 0.5f, position.y + _cellBounds.size.y * 0.5f);
			}

			UpdateScrollIndex(position);

			if (OnSnapToItem != null) {
				OnSnapToItem(CellForIndex(finalIndex));
			}
		}

		public void ScrollTo(MMWrapViewIndex index) {

			var cellPivot = CellPrefab.GetComponent<UIWidget>().pivot;

			var position = _layout.PositionForIndex(index, 
				_cellBounds,
				cellPivot,
				_scrollBounds);

			if (cellPivot == UIWidget.Pivot.Center) {
				position = new Vector2(position.x - _cellBounds.size.x * 0.5f, position.y + _cellBounds.size.y * 0.5f);
			}

			// Stopping earlier coroutines lets a new ScrollTo replace a scroll still in progress.
			StopAllCoroutines();
			StartCoroutine(ScrollToOffset(position, index));
		}

		/// <summary>
		/// Each frame lerps from the current offset, not the start, with t rising by 0.01, so the
		/// motion eases out; Vector2.Lerp clamps t, so by about frame 100 the step lands on the
		/// target and the loop ends. A scroll replaced by another ScrollTo never fires
		/// OnScrollToItem.
		/// </summary>
		IEnumerator ScrollToOffset (Vector2 targetOffset, MMWrapViewIndex index) {

			var t = 0f;

			while (Vector2.Distance(ScrollView.panel.clipOffset, targetOffset) > 0.1f) {
				var nextOffset = Vector2.Lerp(ScrollView.panel.clipOffset, targetOffset, t);

				t += 0.01f;

				UpdateScrollIndex(nextOffset);

				yield return null;
			}

			if (OnScrollToItem != null) {
				OnScrollToItem(CellForIndex(index));
			}
		}

		List<MMWrapViewIndex> GetPoolIndicies (Vector2 offset) { 
			return _layout.PadIndicies (
				_layout.GetVisibleIndicies(offset, _cellBounds, _scrollBounds),
				_bufferSize, ScrollView.movement);
		}

		/// <summary>
		/// Drops positions outside [min, max) on the scroll axis and returns the same list, changed
		/// in place. Vertical top content with 7 items in 3 columns keeps rows 0..2, so padded rows
		/// -2, -1 and 3 onward go.
		/// </summary>
		List<MMWrapViewIndex> RestrictIndicies(List<MMWrapViewIndex> indicies) {
			var restrictedIndicies = new List<MMWrapViewIndex>();

			var min = _layout.MinIndex(_cellBounds, _scrollBounds, _wrapViewProvider.Total);
			var max = _layout.MaxIndex(_cellBounds, _scrollBounds, _wrapViewProvider.Total);

			if (min == null || max == null) {
				return restrictedIndicies;
			}

			for (var i = 0; i < indicies.Count; i++) {
				if (ScrollView.movement == UIScrollView.Movement.Vertical) {
					if (indicies[i].Row < min.Value.Row || indicies[i].Row >= max.Value.Row) {
						restrictedIndicies.Add(indicies[i]);
					}
				} else if (ScrollView.movement == UIScrollView.Movement.Horizontal) {
					if (indicies[i].Column < min.Value.Column || indicies[i].Column >= max.Value.Column) {
						restrictedIndicies.Add(indicies[i]);
					}
				}
				
			}

			// don't snap, it breaks everything
            ScrollView.restrictWithinPanel = restrictedIndicies.Count > 0;

			// remove all restricted so they don't display
			restrictedIndicies.ForEach(x => indicies.Remove(x));

			return indicies;
		}

		void OnClipMove(UIPanel panel) {
			
			UpdateScrollIndex(panel.clipOffset);
		}

		void UpdateScrollIndex (Vector2 offset) {
			ScrollView.panel.clipOffset = offset;

			// Transform and clip offset move in opposite directions on the scroll axis, as NGUI
			// pans; the other axis is reset to 0.
			if (ScrollView.movement == UIScrollView.Movement.Vertical) {
				ScrollView.transform.localPosition = new Vector2(0, -offset.y);
			} else {
				ScrollView.transform.localPosition = new Vector2(-offset.x, 0);
			}

			var indicies = GetPoolIndicies(offset);
		
			if (!InfiniteScroll) {
				indicies = RestrictIndicies(indicies);
			}
		
			// Keys are gathered first because removing from the dictionary while enumerating its
			// keys would throw. Freeing cells before placing new ones lets the new positions reuse
			// them.
			var recycledIndicies = new List<MMWrapViewIndex>();
			foreach(var index in _cellToIndexMapping.Keys) {
				if (!indicies.Contains(index)) {
					recycledIndicies.Add(index);
				}
			}

			recycledIndicies.ForEach(key => {
				var go = _cellToIndexMapping[key];
				go.SetActive(false);
				_cellPool.Add(go);
				_cellToIndexMapping.Remove(key);
			});

			// Cells already mapped keep their content and are only moved; new positions take a
			// pool cell that the provider configures.
			for (var i = 0; i < indicies.Count; i++) {
				var go = CellForIndex(indicies[i]);

                if (go != null)
                {
                    var position = _layout.PositionForIndex(indicies[i],
                                       _cellBounds,
                                       CellPrefab.GetComponent<UIWidget>().pivot,
                                       _scrollBounds);

                    go.transform.localPosition = position;
                }
                else
                {
                    global::mastermind.core.util.Logger.Error("don't have a cell to display for index:" + indicies[i]);
                }
			}
		}

		/// <summary>
		/// Returns the mapped cell, or takes the first pooled one, growing the pool by one when
		/// empty; the provider fills it before it is shown, and _cellBounds is re-read from it so
		/// later positions use the configured size.
		/// </summary>
		GameObject CellForIndex (MMWrapViewIndex index) {
			
			if (_cellToIndexMapping.ContainsKey(index)) {
				return _cellToIndexMapping[index];
			} 
			
			if (_cellPool.Count == 0) {
				AddElementToPool(_cellPool);
			}

			if (_cellPool.Count > 0) {
				var go = _cellPool[0];
				_cellPool.RemoveAt(0);
				_cellToIndexMapping[index] = go;
				_wrapViewProvider.CellForIndex(go, index, _layout);
				_cellBounds = go.GetComponent<UIWidget>().CalculateBounds();
				go.SetActive(true);
				
				return go;
			} 

			return null;
		}
	}
}
