// The Unity stand-in is one player with one set of saved data: the tests take turns.
[assembly: Xunit.CollectionBehavior (DisableTestParallelization = true)]
