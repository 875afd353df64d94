using Xunit;

// The engine stand-in and the game keep static state (g_Instance, the tables, PlayerPrefs), so the
// tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
