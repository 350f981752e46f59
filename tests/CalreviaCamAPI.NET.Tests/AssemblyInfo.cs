using Xunit;

// The stand-in holds one camera system for the whole process, as the native SDK does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
