/*
 * Tests that the identifier recognizes a release by the byte lengths of HU.index and HU.data in a
 * directory. xUnit builds a new instance for each test, so each test gets its own temporary
 * directory, made in the constructor and removed in Dispose.
 */
using System;
using System.IO;
using Xunit;

namespace can3DInstall.Tests;

public class HausUmringeVersionIdentifierTests : IDisposable
{
    /// <summary>
    /// A fresh GUID per instance keeps parallel or repeated runs from seeing each other's files.
    /// </summary>
    private readonly string _dir = Path.Combine(Path.GetTempPath(), "hu-" + Guid.NewGuid().ToString("N"));

    public HausUmringeVersionIdentifierTests()
    {
        Directory.CreateDirectory(_dir);
    }

    public void Dispose()
    {
        // The recursive delete also removes the files MakeFile created.
        Directory.Delete(_dir, true);
    }

    // SetLength makes sparse files, so no gigabytes are written.
    private void MakeFile(string name, long length)
    {
        using var stream = new FileStream(Path.Combine(_dir, name), FileMode.Create);
        stream.SetLength(length);
    }

    [Fact]
    public void KnownSizesAreIdentifiedAsTheirRelease()
    {
        MakeFile("HU.index", 638111652L);
        MakeFile("HU.data", 1277255828L);

        HUVersion version = new HausUmringeVersionIdentifier().IdentifyVersionFromDir(_dir);

        Assert.NotNull(version);
        Assert.Equal(new DateTime(2016, 9, 1), version.Date);
    }

    [Fact]
    public void MissingDirectoryMissingFileOrMixedSizesGiveNoVersion()
    {
        var identifier = new HausUmringeVersionIdentifier();
        Assert.Null(identifier.IdentifyVersionFromDir(Path.Combine(_dir, "missing")));

        MakeFile("HU.index", 644285436L);
        // With HU.data absent, an index file alone is not enough.
        Assert.Null(identifier.IdentifyVersionFromDir(_dir));

        // Index length of the 2017 release with the data length of the 2016 one.
        MakeFile("HU.data", 1277255828L);
        Assert.Null(identifier.IdentifyVersionFromDir(_dir));
    }
}
