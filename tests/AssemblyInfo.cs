using Xunit;

// The stand-in engine is static: one game at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
