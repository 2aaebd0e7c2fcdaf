using Xunit;

// the game runs on one engine with one scene, so its tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]
