using Xunit;

// The engine stand-in is one static world: scenes must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
