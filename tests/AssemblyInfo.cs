using Xunit;

// The engine stand-in's scene and clock are one for the whole process, as in a Unity player.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
