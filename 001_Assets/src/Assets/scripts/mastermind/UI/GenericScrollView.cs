using System.Collections.Generic;
using mastermind.hol.gamedata.models.common;
using UnityEngine;

namespace Assets.scripts.mastermind.UI
{
	/// <summary>
	/// Scroll list with one cell per model: cells are made from CellPrefab under Table and reused
	/// across populates; cells beyond the model count are hidden. Ranks handed to the cells start
	/// at 1.
	/// </summary>
	public abstract class GenericScrollView<TCell, TModel> : PopupView
		where TCell : Component, IGenericScrollViewCell
		where TModel : IHolModel
	{
		[SerializeField]
		public UIScrollView ScrollView;
		[SerializeField]
		public UITable Table;
		[SerializeField]
		public TCell CellPrefab;

		protected readonly List<TCell> CellViews = new List<TCell>();
		private readonly List<TModel> _models = new List<TModel>();

		/// <summary>
		/// How many cells show a model after the last populate.
		/// </summary>
		public int ActiveCount
		{
			get { return _models.Count; }
		}

		public void Populate<T>(IEnumerable<T> models) where T : TModel
		{
			_models.Clear();
			foreach (T model in models)
			{
				_models.Add(model);
			}
			while (CellViews.Count < _models.Count)
			{
				GameObject cell = NGUITools.AddChild(Table.gameObject, CellPrefab.gameObject);
				CellViews.Add(cell.GetComponent<TCell>());
			}
			for (int i = 0; i < CellViews.Count; i++)
			{
				bool used = i < _models.Count;
				CellViews[i].gameObject.SetActive(used);
				if (used)
				{
					CellViews[i].Populate(i + 1, _models[i]);
				}
			}
			Table.Reposition();
		}

		public void ResetPosition()
		{
			ScrollView.ResetPosition();
		}

		/// <summary>
		/// Scrolls so that the cell of the given model is in view; a model not shown is ignored.
		/// </summary>
		public void ScrollToItem(TModel model)
		{
			int index = _models.IndexOf(model);
			if (index < 0)
			{
				return;
			}
			float amount = _models.Count > 1 ? (float)index / (_models.Count - 1) : 0f;
			ScrollView.SetDragAmount(0f, amount, false);
		}
	}
}
