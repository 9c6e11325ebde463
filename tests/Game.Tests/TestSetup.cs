using Xunit;

// The engine stand-in is one world with static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
