using Xunit;

// One game runs for the whole test run (GameHost), so tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
