using System.Collections.Generic;

namespace mastermind.hol.gamedata.models.loot
{
    /// <summary>
    /// A static-data value that can change while an event runs. Reads pick the first pair whose
    /// event is active now; with none active, the untagged pair; with no pairs, default(T).
    /// </summary>
    public class StaticEventField<T>
    {
        private readonly List<StaticEventFieldPair<T>> _pairs;

        public StaticEventField(List<StaticEventFieldPair<T>> pairs)
        {
            _pairs = pairs;
        }

        public T Value
        {
            get
            {
                if (_pairs == null)
                {
                    return default(T);
                }
                StaticEventFieldPair<T> fallback = null;
                foreach (StaticEventFieldPair<T> pair in _pairs)
                {
                    if (string.IsNullOrEmpty(pair.Tag))
                    {
                        if (fallback == null)
                        {
                            fallback = pair;
                        }
                    }
                    else if (StaticEventDataModel.Instance.IsActive(pair.Tag, null))
                    {
                        return pair.Value;
                    }
                }
                return fallback != null ? fallback.Value : default(T);
            }
        }

        public override string ToString()
        {
            T value = Value;
            return value == null ? string.Empty : value.ToString();
        }
    }
}
