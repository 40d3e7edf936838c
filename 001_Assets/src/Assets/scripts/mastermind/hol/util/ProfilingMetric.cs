namespace Assets.scripts.mastermind.hol.util
{
    /// <summary>
    /// What ProfilingUtil times; each metric keeps its own stopwatches.
    /// </summary>
    public enum ProfilingMetric
    {
        StartupLoad,
        DungeonLoad,
        ConfigureBattle,
        CreateCharacter,
        AssetCacheFlush,
        AssetLoader,
        JsonServerCommand,
    }
}
