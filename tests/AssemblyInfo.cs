// The game keeps its state in statics (data tables, Top, Player, the engine loop): tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
