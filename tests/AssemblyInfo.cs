using Xunit;

// The game keeps static state (singletons, Instance fields, registries): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
