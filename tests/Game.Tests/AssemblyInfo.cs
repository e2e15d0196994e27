// The game keeps its state in statics, as the engine's one process does: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
