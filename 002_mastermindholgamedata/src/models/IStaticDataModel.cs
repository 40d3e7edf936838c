/*
 * Declares lookups into loaded static data: fill it from a SQLite provider with a version, then
 * fetch rows by id, predicate or id set, and, for limited rows, only the active ones; each lookup
 * accepts an optional result cache.
 */
using System;
using System.Collections.Generic;
using mastermind.core.util;
using mastermind.hol.gamedata.models.common;

namespace mastermind.hol.gamedata.models
{
    /// <summary>
    /// The loaded static game data, looked up by row interface (or row class).
    /// </summary>
    public interface IStaticDataModel
    {
        string Version { get; }

        void PopulateStaticDataProvider(HolSqliteDataProvider provider, string version);

        T Get<T>(int id, ModelValueListCache<T> cache = null) where T : IStaticModel;

        List<T> GetWhere<T>(Func<T, bool> predicate, ModelValueListCache<T> cache = null) where T : IStaticModel;

        List<T> GetWhereIdIn<T>(IEnumerable<int> ids, ModelValueListCache<T> cache = null) where T : IStaticModel;

        List<T> GetAllActive<T>(Func<T, bool> predicate, ModelValueListCache<T> cache = null) where T : IStaticLimitedModel;
    }
}
