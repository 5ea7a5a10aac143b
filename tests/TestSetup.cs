using Xunit;

// The engine stand-in keeps one world (scenes, objects, time) in statics, as the Unity player does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
