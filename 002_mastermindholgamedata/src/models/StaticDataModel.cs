using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;
using mastermind.hol.gamedata.models.localization;
using mastermind.hol.gamedata.models.property;

namespace mastermind.hol.gamedata.models
{
    /// <summary>
    /// The static game data of one version, filled from a data provider. Every table of
    /// HolDataModel is indexed by its row interface and its row class; rows are found by id, by a
    /// condition, or by a list of ids (the way rows name other rows). Loading new data bumps a
    /// generation number that invalidates every ModelValueListCache.
    /// </summary>
    public class StaticDataModel : IStaticDataModel
    {
        private static StaticDataModel _instance;

        private readonly Dictionary<Type, IList> _tables = new Dictionary<Type, IList>();
        private readonly Dictionary<Type, Dictionary<int, IStaticModel>> _byId = new Dictionary<Type, Dictionary<int, IStaticModel>>();

        public static StaticDataModel Instance
        {
            get { return _instance ?? (_instance = new StaticDataModel()); }
        }

        public string Version { get; private set; }

        /// <summary>
        /// The tables as loaded, for readers of the tables without an interface (game props,
        /// strings).
        /// </summary>
        internal HolDataModel Data { get; private set; }

        internal int Generation { get; private set; }

        public void PopulateStaticDataProvider(HolSqliteDataProvider provider, string version)
        {
            Populate(provider.DataModel, version);
        }

        private void Populate(HolDataModel data, string version)
        {
            _tables.Clear();
            _byId.Clear();
            foreach (PropertyInfo property in typeof(HolDataModel).GetProperties())
            {
                var mapping = (HolInterfaceMapping)Attribute.GetCustomAttribute(property, typeof(HolInterfaceMapping));
                if (mapping == null)
                {
                    continue;
                }
                Type rowType = property.PropertyType.GetGenericArguments()[0];
                IList rows = (IList)property.GetValue(data, null) ?? (IList)Activator.CreateInstance(property.PropertyType);
                var byId = new Dictionary<int, IStaticModel>();
                foreach (IStaticModel row in rows)
                {
                    // A repeated id keeps its first row.
                    if (!byId.ContainsKey(row.Id))
                    {
                        byId.Add(row.Id, row);
                    }
                }
                _tables[rowType] = rows;
                _byId[rowType] = byId;
                if (mapping.InterfaceType != null)
                {
                    _tables[mapping.InterfaceType] = rows;
                    _byId[mapping.InterfaceType] = byId;
                }
            }
            Data = data;
            Version = version;
            Generation++;
            StaticGameProp.ClearCache();
            LocalizationModel.Instance.LoadStaticStrings(data.Localization, data.Translation, data.LocaleSetting);
        }

        private IEnumerable<T> Rows<T>()
        {
            IList rows;
            if (_tables.TryGetValue(typeof(T), out rows))
            {
                return rows.Cast<T>();
            }
            return Enumerable.Empty<T>();
        }

        /// <summary>
        /// The row with this id, or null when there is none.
        /// </summary>
        public T Get<T>(int id, ModelValueListCache<T> cache = null) where T : IStaticModel
        {
            List<T> cached;
            var key = new[] { id };
            if (cache != null && cache.TryGet(Generation, key, out cached))
            {
                return cached[0];
            }
            Dictionary<int, IStaticModel> byId;
            IStaticModel row;
            T value = _byId.TryGetValue(typeof(T), out byId) && byId.TryGetValue(id, out row) ? (T)row : default(T);
            if (cache != null)
            {
                cache.Store(Generation, key, new List<T> { value });
            }
            return value;
        }

        /// <summary>
        /// The rows that meet the condition, in table order. With a cache, the first answer is
        /// kept for this data version (the condition of one cache must not change).
        /// </summary>
        public List<T> GetWhere<T>(Func<T, bool> predicate, ModelValueListCache<T> cache = null) where T : IStaticModel
        {
            List<T> values;
            if (cache != null && cache.TryGet(Generation, null, out values))
            {
                return values;
            }
            values = Rows<T>().Where(predicate).ToList();
            if (cache != null)
            {
                cache.Store(Generation, null, values);
            }
            return values;
        }

        /// <summary>
        /// The rows named by the ids, in the order of the ids; ids without a row are skipped and a
        /// null list gives an empty one.
        /// </summary>
        public List<T> GetWhereIdIn<T>(IEnumerable<int> ids, ModelValueListCache<T> cache = null) where T : IStaticModel
        {
            List<T> values;
            if (ids == null)
            {
                return new List<T>();
            }
            if (cache != null && cache.TryGet(Generation, ids, out values))
            {
                return values;
            }
            values = new List<T>();
            Dictionary<int, IStaticModel> byId;
            if (_byId.TryGetValue(typeof(T), out byId))
            {
                foreach (int id in ids)
                {
                    IStaticModel row;
                    if (byId.TryGetValue(id, out row))
                    {
                        values.Add((T)row);
                    }
                }
            }
            if (cache != null)
            {
                cache.Store(Generation, ids, values);
            }
            return values;
        }

        /// <summary>
        /// The rows that meet the condition and whose event runs now.
        /// </summary>
        public List<T> GetAllActive<T>(Func<T, bool> predicate, ModelValueListCache<T> cache = null) where T : IStaticLimitedModel
        {
            return GetWhere(predicate, cache).Where(x => x.IsActive()).ToList();
        }
    }
}
