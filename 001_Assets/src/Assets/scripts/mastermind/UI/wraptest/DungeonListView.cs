/*
 * Feeds a sample list of integers to the MMWrapView on the same GameObject and labels each
 * recycled cell with its data value and grid position. Start fills the list before calling
 * Initialize, so the view sees the full count on its first request for Total or cells. RandomSnap
 * and RandomScroll pick a random data position and jump or animate to it along the scroll axis.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using mastermind.hol.battle;

namespace Assets.scripts.mastermind.UI.wraptest {

	public class DungeonListView : MonoBehaviour, IMMWrapViewProvider {

        
        public UIScrollView ScrollView;

		MMWrapView _wrapView;

        public int DataCount = 2;

		// your data must all be same height
        List<int> _data = new List<int>();

		// Use this for initialization
		void Start () {
            for (int i=0; i < DataCount; i++)
            {
                _data.Add(i);
            }
			
			_wrapView = gameObject.GetComponent<MMWrapView>();

			_wrapView.Initialize(this);

			Debug.Log("data loaded successfully...");
		}

		public int Total {
			get {
				return _data.Count;
			}
		}

		// this is where you would do normal config of cell, like setting labels based on index... it is pregenerated so don't worry too much about lag
		public void CellForIndex (GameObject cell, MMWrapViewIndex index, IMMWrapViewLayout layout) {
			var label = cell.transform.Find("Label").GetComponent<UILabel>();

			// GetDataIndex turns the grid position into a list position and wraps it against the
			// count, so padded or repeated rows still map into _data.
			var dataIndex = layout.GetDataIndex(index, _data.Count);

			label.text = string.Format("{0} {1}", _data[dataIndex], index);
		}

        public void RandomSnap()
        {
            var wrapView = gameObject.GetComponent<MMWrapView>();

            var dataIndex = (int)(UnityEngine.Random.value * _data.Count);

            // A vertical list moves by rows, so the random value becomes the row; a horizontal one
            // uses it as the column.
            MMWrapViewIndex viewIndex = ScrollView.movement == UIScrollView.Movement.Vertical 
                ? new MMWrapViewIndex(0, dataIndex)
                : new MMWrapViewIndex(dataIndex, 0);

            wrapView.SnapTo(viewIndex);
        }

        public void RandomScroll()
        {
            var wrapView = gameObject.GetComponent<MMWrapView>();

            var dataIndex = (int)(UnityEngine.Random.value * _data.Count);

            var viewIndex = ScrollView.movement == UIScrollView.Movement.Vertical
                ? new MMWrapViewIndex(0, dataIndex)
                : new MMWrapViewIndex(dataIndex, 0);

            wrapView.ScrollTo(viewIndex);
        }
	}
}
