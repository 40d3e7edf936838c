/*
 * Translates between grid positions, data positions and local coordinates for MMWrapView's
 * recycled cells: it finds the cells under a clip offset, pads them with spare rows or columns,
 * bounds the scroll axis and places each cell. Bottom-anchored content counts rows from _maxRow,
 * which only MinIndex and MaxIndex set, so GetDataIndex and MaxRow use 0 for it until one of them
 * has run.
 */
using System.Collections.Generic;
using UnityEngine;
using mastermind.core.util;

namespace Assets.scripts.mastermind.UI.wraptest {
	public class MMGridLayout : IMMWrapViewLayout {
		int _numColumns;
		int _numRows;
        UIScrollView.Movement _movement;
        UIWidget.Pivot _contentPivot;

		int _maxRow;

		/// <summary>
		/// Each bound is computed on the first call from that call's arguments and then reused; a
		/// new layout is needed for a different total or panel size.
		/// </summary>
		MMWrapViewIndex? _minIndex = null;
		MMWrapViewIndex? _maxIndex = null;

        public MMGridLayout(int numColumns, int numRows, UIScrollView.Movement movement, UIWidget.Pivot contentPivot) {
			_numColumns = numColumns;
			_numRows = numRows;
            _movement = movement;
            _contentPivot = contentPivot;
		}
        
		public int MaxRow {
			get {
				return _maxRow;
			}
		}
		public int NumColumns {
			get { 
				return _numColumns;
			}
		}
		public int NumRows {
			get { 
				return _numRows;
			}
		}

		/// <summary>
		/// Reduces a grid position to a linear position and wraps it with MathUtil.Mod against
		/// total. Vertical top content is row-major: with 3 columns, (1,2) gives 3*2+1 = 7, which
		/// becomes 2 for total 5. Horizontal content is column-major, counting _numRows per column.
		/// </summary>
		public int GetDataIndex(MMWrapViewIndex wrapViewIndex, int total) {
			int index;

            if (_movement == UIScrollView.Movement.Vertical) {
                switch(_contentPivot) 
					{
                        case UIWidget.Pivot.BottomLeft:
						case UIWidget.Pivot.Bottom:
						// Bottom-anchored rows count upward from _maxRow: with _maxRow 3, row 3
						// holds the first data row and row 2 the second.
						int numRows = _maxRow - wrapViewIndex.Row;

						index = _numColumns * numRows + wrapViewIndex.Column;
						break;
                        case UIWidget.Pivot.TopLeft:
						case UIWidget.Pivot.Top: 
						case UIWidget.Pivot.TopRight:
						case UIWidget.Pivot.Left:
						case UIWidget.Pivot.Center:
						case UIWidget.Pivot.Right:
						default:
						index = _numColumns * wrapViewIndex.Row + wrapViewIndex.Column;
						break;
					}
            } else {
				index = _numRows * wrapViewIndex.Column + wrapViewIndex.Row;
			}

			return MathUtil.Mod(index, total);
		}

		public MMWrapViewIndex? MinIndex(Bounds cellBounds, Bounds scrollBounds, int total) {

			if (_minIndex == null) {
                switch (_contentPivot)
                {
                    case UIWidget.Pivot.BottomLeft:
					case UIWidget.Pivot.Bottom:
						// Content fills the panel from the bottom: a 400-high panel with 100-high
						// cells holds 4 rows (0..3), and with total 10 the first row is 4-10 = -6,
						// so the bounds span rows -6 through 3.
						var maxRowCount = (int)Mathf.FloorToInt(scrollBounds.size.y / cellBounds.size.y);

						_maxRow = maxRowCount - 1;

						_minIndex = new MMWrapViewIndex(0, maxRowCount - total);
						break;
                    case UIWidget.Pivot.TopLeft:
					case UIWidget.Pivot.Top: 
					case UIWidget.Pivot.TopRight:
					case UIWidget.Pivot.Left:
					case UIWidget.Pivot.Center:
					case UIWidget.Pivot.Right:
					default: 
						_minIndex = new MMWrapViewIndex(0, 0);
						break;
				}
			}
			
			return _minIndex;
		}

		public MMWrapViewIndex? MaxIndex(Bounds cellBounds, Bounds scrollBounds, int total) {
			if (_maxIndex == null) {
                switch (_contentPivot)
                {
                    case UIWidget.Pivot.BottomLeft:
					case UIWidget.Pivot.Bottom:
						var rowCount = (int)Mathf.FloorToInt(scrollBounds.size.y / cellBounds.size.y);
						_maxRow = rowCount - 1;

						_maxIndex = new MMWrapViewIndex(0, rowCount);

						break;
                    case UIWidget.Pivot.TopLeft:
					case UIWidget.Pivot.Top: 
					case UIWidget.Pivot.TopRight:
					case UIWidget.Pivot.Left:
					case UIWidget.Pivot.Center:
					case UIWidget.Pivot.Right:
					default:
                        if (_movement == UIScrollView.Movement.Horizontal)
                        {
							_maxIndex = new MMWrapViewIndex(total, 0);
						} else {
							// Vertical top content needs total divided by columns, rounded up: 7
							// items in 3 columns give (7+2)/3 = 3 rows; without a column count
							// each item gets its own row.
							_maxIndex = new MMWrapViewIndex(0, _numColumns > 0 ? (total + _numColumns - 1) / _numColumns : total);
						}
						break;
				}
			}

			return _maxIndex;
		}

		// returns list of column and rows that should be visible
	    public List<MMWrapViewIndex> GetVisibleIndicies(Vector2 offset, Bounds cellBounds, Bounds scrollBounds) {
                  
			// Converts the clip offset into whole cells: x scrolls right as it grows, y scrolls
			// down as it goes negative, hence the sign flip. With offset y -250 and 100-high cells
			// the first row is floor(2.5) = 2, and xOffset and yOffset start the walk at that
			// cell's edge.
			var horizOffset = offset.x / cellBounds.size.x;
			var startHoriz = (int)Mathf.FloorToInt(horizOffset);
			var vertOffset = -offset.y / cellBounds.size.y;
			var startVert = (int)Mathf.FloorToInt(vertOffset);

			var xOffset = startHoriz * cellBounds.size.x;
			var yOffset = startVert * cellBounds.size.y;

			var indicies = new List<MMWrapViewIndex>();

			var startColumn = 0;
			var startRow = 0;

			startRow = startVert;
			// Rows are added while their top lies above the panel's bottom edge in content space:
			// a 400-high panel at offset y -250 walks 200 to 600 and yields rows 2 through 6.
			for(float i = yOffset; i < scrollBounds.size.y - offset.y; i += cellBounds.size.y) {

				startColumn = startHoriz;
				for(float j = xOffset; j < (scrollBounds.size.x + offset.x); j += cellBounds.size.x) {

					var indexPoint = new MMWrapViewIndex(startColumn, startRow);

					indicies.Add(indexPoint);
					startColumn++;

				    // A positive column count ends the row once the index reaches it; zero or less
				    // leaves the row length to the panel width alone.
				    if (_numColumns > 0 && startColumn >= _numColumns) {
						break;
					}
				}
				startRow++;

			    if (_numRows > 0 &&  startRow >= _numRows) {
					break;
				}
			}
				

			return indicies;
		}
        public Vector2 PositionForIndex(MMWrapViewIndex index, Bounds cellBounds, UIWidget.Pivot cellPivot, Bounds scrollBounds)
        {
            Vector2 position;
            switch (cellPivot)
            {
                // Rows grow downward, so y is negative; a center pivot adds half a cell, e.g.
                // (2,3) with 100x50 cells gives (250,-175) instead of (200,-150).
                case UIWidget.Pivot.Center: position = new Vector2(index.Column * cellBounds.size.x + cellBounds.size.x * 0.5f, index.Row * -cellBounds.size.y - cellBounds.size.y * 0.5f);
                    break;
                case UIWidget.Pivot.TopLeft:
                default: position = new Vector2(index.Column * cellBounds.size.x, index.Row * -cellBounds.size.y);
                    break;
            }
            return position;
        }

        /// <summary>
        /// Expects a non-empty list whose first and last entries lie on the outermost rows or
        /// columns, as GetVisibleIndicies builds it; indexing an empty list throws. Any other
        /// movement returns an unchanged copy.
        /// </summary>
        public List<MMWrapViewIndex> PadIndicies(List<MMWrapViewIndex> indicies, int amount, UIScrollView.Movement movement)
        {
			var newIndicies = new List<MMWrapViewIndex>(indicies);
            if (movement == UIScrollView.Movement.Vertical)
            {
                var firstIndex = indicies[0];
                var lastIndex = indicies[indicies.Count - 1];

                var firstRows = new List<MMWrapViewIndex>();
                var lastRows = new List<MMWrapViewIndex>();

                for (var i = 0; i < indicies.Count; i++)
                {
                    if (indicies[i].Row == firstIndex.Row)
                    {
                        firstRows.Add(indicies[i]);
                    }
                    if (indicies[i].Row == lastIndex.Row)
                    {
                        lastRows.Add(indicies[i]);
                    }
                }

                // Each pass inserts at the front, so the rows end up in order: with amount 2 and
                // first row 2 the list starts with row 0, then row 1. Visible rows 2..6 in 3
                // columns become rows 0..8, 27 entries.
                for (var i = 1; i <= amount; i++)
                {
                    var paddedRows = new List<MMWrapViewIndex>();
                    for (var j = 0; j < firstRows.Count; j++)
                    {
                        paddedRows.Add(new MMWrapViewIndex(firstRows[j].Column, firstRows[j].Row - i));
                    }
					newIndicies.InsertRange(0, paddedRows);

                }
                for (var i = 1; i <= amount; i++)
                {
                    var paddedRows = new List<MMWrapViewIndex>();
                    for (var j = 0; j < lastRows.Count; j++)
                    {
                        paddedRows.Add(new MMWrapViewIndex(lastRows[j].Column, lastRows[j].Row + i));
                    }
					newIndicies.AddRange(paddedRows);
                }

            }
            else if (movement == UIScrollView.Movement.Horizontal)
            {
                var firstIndex = indicies[0];
                var lastIndex = indicies[indicies.Count - 1];

                var firstColumns = new List<MMWrapViewIndex>();
                var lastColumns = new List<MMWrapViewIndex>();

                for (var i = 0; i < indicies.Count; i++)
                {
                    if (indicies[i].Column == firstIndex.Column)
                    {
                        firstColumns.Add(indicies[i]);
                    }
                    if (indicies[i].Column == lastIndex.Column)
                    {
                        lastColumns.Add(indicies[i]);
                    }
                }

                for (var i = 1; i <= amount; i++)
                {
                    var paddedCols = new List<MMWrapViewIndex>();
                    for (var j = 0; j < firstColumns.Count; j++)
                    {
                        paddedCols.Add(new MMWrapViewIndex(firstColumns[j].Column - i, firstColumns[j].Row));
                    }
					newIndicies.InsertRange(0, paddedCols);

                }
                for (var i = 1; i <= amount; i++)
                {
                    var paddedCols = new List<MMWrapViewIndex>();
                    for (var j = 0; j < lastColumns.Count; j++)
                    {
                        paddedCols.Add(new MMWrapViewIndex(lastColumns[j].Column + i, lastColumns[j].Row));
                    }
					newIndicies.AddRange(paddedCols);
                }

            }
			return newIndicies;
        }
    }
}
