using Xunit;

// Algorithm keeps its options in a static field, so renders must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
