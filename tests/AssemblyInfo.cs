// Mono's WinForms is not thread-safe: test classes that open windows must not run in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
