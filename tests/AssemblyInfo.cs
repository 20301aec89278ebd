// The stand-in engine is global: test collections run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
