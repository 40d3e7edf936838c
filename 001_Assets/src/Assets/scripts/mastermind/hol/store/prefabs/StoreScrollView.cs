/*
 * Shows a list of store items in a one-row recycling scroll view. Start creates and configures the
 * wrap view. PopulateStore clears old cells, snapshots the items, sets the cell prefab and
 * initialises the wrap view with this object as its provider. The wrap view then reads Total and
 * calls CellForIndex to fill each visible cell. PopulateStore uses _wrapView, so Start must run
 * before it.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.scripts.mastermind.UI.wraptest;
using Assets.scripts.mastermind.hol.util;
using mastermind.core.util;
using mastermind.hol.gamedata.models.item;
using UnityEngine;

namespace Assets.scripts.mastermind.hol.store.prefabs
{
    public class StoreScrollView : MonoBehaviour, IMMWrapViewProvider
    {
        [SerializeField]
        public UIScrollView ScrollView;

        [SerializeField]
        public UILabel Subheader;

        /// <summary>
        /// A snapshot taken by PopulateStore, so later changes to the source don't affect it.
        /// Total, ScrollTo and CellForIndex read it.
        /// </summary>
        private List<IStaticItem> _items;
        private MMWrapView _wrapView;

        private void Start()
        {
            _wrapView = gameObject.AddComponent<MMWrapView>();
            _wrapView.NumRows = 1;
            _wrapView.ScrollView = ScrollView;
        }

        public void PopulateStore<T>(IEnumerable<IStaticItem> items, T prefab) where T : StoreCellViewBase
        {
            ScrollView.gameObject.ClearChildren();
            ScrollView.ResetPosition();
            _items = items.ToList();
            
            _wrapView.CellPrefab = prefab.gameObject;
            _wrapView.Initialize(this);
        }

        public void ScrollTo(IStaticItem staticItem)
        {
            // An item not found gives -1, which logs an error and doesn't scroll.
            var index = _items.IndexOf(staticItem);
            if (index > -1)
            {
                _wrapView.SnapTo(new MMWrapViewIndex(index, 0));
            }
            else
            {
                Logger.Error("tried to scroll to an invalid index for item: {0}", staticItem);
            }
        }

        public int Total { get { return _items.Count; } }

        public void CellForIndex(GameObject cell, MMWrapViewIndex index, IMMWrapViewLayout layout)
        {
            // The layout maps the wrap index to a list index, and the prefab must carry a
            // StoreCellViewBase.
            var dataIndex = layout.GetDataIndex(index, _items.Count);
            cell.GetComponent<StoreCellViewBase>().Populate(_items[dataIndex]);
        }
    }
}
