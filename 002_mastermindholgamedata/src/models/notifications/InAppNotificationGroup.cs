using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace mastermind.hol.gamedata.models.notifications
{
	/// <summary>
	/// A badge summing other notifications (a navigation button over its screen's badges).
	/// Enumerating it walks every notification below it, nested groups included.
	/// </summary>
	public class InAppNotificationGroup : InAppNotification, IEnumerable<IInAppNotification>
	{
		private readonly List<IInAppNotification> _children;

		public InAppNotificationGroup(params IInAppNotification[] children)
		{
			_children = children.ToList();
			foreach (var child in _children)
			{
				child.CountChanged += (sender, e) => UpdateCount();
			}
		}

		protected override int ComputeCount()
		{
			return _children.Sum(x => x.Count);
		}

		/// <summary>
		/// Kept up to date by its children's changes.
		/// </summary>
		public override bool NeedsUpdate()
		{
			return false;
		}

		public IEnumerator<IInAppNotification> GetEnumerator()
		{
			foreach (var child in _children)
			{
				yield return child;
				var group = child as InAppNotificationGroup;
				if (group != null)
				{
					foreach (var grandChild in group)
					{
						yield return grandChild;
					}
				}
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
