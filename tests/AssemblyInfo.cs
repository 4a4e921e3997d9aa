using Xunit;

// The platform stand-ins keep their state in static instances shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
