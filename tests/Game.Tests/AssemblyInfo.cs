using Xunit;

// The engine stand-in's objects and frame loop are static, as the engine's are: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
