using Xunit;

// The WinForms tests share the UI, the framework's service registry and the registry settings:
// they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
