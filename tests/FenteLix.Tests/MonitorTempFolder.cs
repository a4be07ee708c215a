namespace FenteLix.Tests;

/// <summary>A folder of its own under the system temp folder, deleted with everything in it.</summary>
sealed class MonitorTempFolder : IDisposable
{
    public string Path { get; } =
        System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fentelix-test-" + Guid.NewGuid().ToString("N"));

    public MonitorTempFolder() => Directory.CreateDirectory(Path);

    public string this[string name] => System.IO.Path.Combine(Path, name);

    public void Dispose()
    {
        if (Directory.Exists(Path)) Directory.Delete(Path, true);
    }
}
