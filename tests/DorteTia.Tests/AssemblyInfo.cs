using Xunit;

// The library keeps process-wide state (the user for message boxes, the audio player, the
// vocabulary mode, environment settings of the stand-ins): the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
