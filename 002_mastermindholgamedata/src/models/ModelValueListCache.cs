using System.Collections.Generic;
using System.Linq;

namespace mastermind.hol.gamedata.models
{
    /// <summary>
    /// Remembers the rows one look-up resolved to, so repeated reads of the same reference do not
    /// search the tables again. The rows stay valid until the static data is loaded anew, and for
    /// id look-ups only while the ids asked for are the same.
    /// </summary>
    public class ModelValueListCache<T>
    {
        private int _generation = -1;
        private List<int> _ids;
        private List<T> _values;

        internal bool TryGet(int generation, IEnumerable<int> ids, out List<T> values)
        {
            values = null;
            if (_values == null || _generation != generation)
            {
                return false;
            }
            if (ids != null && (_ids == null || !_ids.SequenceEqual(ids)))
            {
                return false;
            }
            values = _values;
            return true;
        }

        internal void Store(int generation, IEnumerable<int> ids, List<T> values)
        {
            _generation = generation;
            _ids = ids != null ? ids.ToList() : null;
            _values = values;
        }
    }
}
