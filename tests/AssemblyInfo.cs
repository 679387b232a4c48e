using Xunit;

// The tests share the engine stand-in's static state: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
