/*
 * Covers the version wrapper. Major is read and written in native memory. A version is empty only
 * when major, minor, revision and build are all zero. A disposed version ignores writes and reads
 * as empty. Starting is expected to succeed for a live, non-empty version with an existing or
 * omitted path, and to fail otherwise.
 */
using LiveSyncNET;
using Xunit;

public class VersionTests {
	[Fact]
	public void MajorIsReadAndWrittenInNativeMemory() {
		using var version = new LorderoVersion(4, 2);
		Assert.Equal(4, version.Major);
		Assert.False(version.IsEmpty);
		version.Major = 9;
		Assert.Equal(9, version.Major);
	}

	[Fact]
	public void IsEmptyOnlyWhenEveryPartIsZero() {
		using var none = new LorderoVersion();
		// Minor, revision and build are left out here and are expected to be zero.
		using var majorZero = new LorderoVersion(0);
		// A nonzero build alone makes the version non-empty.
		using var buildOnly = new LorderoVersion(0, 0, 0, 1);
		Assert.True(none.IsEmpty);
		Assert.True(majorZero.IsEmpty);
		Assert.False(buildOnly.IsEmpty);
		// Writing Major changes the result of IsEmpty, so the check reads the current values each
		// time.
		none.Major = 1;
		Assert.False(none.IsEmpty);
	}

	[Fact]
	public void DisposeFreesOnceThenReadsAsEmpty() {
		var version = new LorderoVersion(3, 1, 4, 1);
		version.Dispose();
		version.Dispose();
		// After Dispose the write is dropped and reads fall back to zero.
		version.Major = 5;
		Assert.Equal(0, version.Major);
		Assert.True(version.IsEmpty);
	}

	[Fact]
	public void StartsWithAnExistingFileOrNoPath() {
		using var version = new LorderoVersion(1, 0);
		// The test assembly's own location is a file that is known to exist.
		Assert.True(LorderoVersion.StartLorderoVersion(version, typeof(VersionTests).Assembly.Location));
		Assert.True(LorderoVersion.StartLorderoVersion(version));
	}

	[Fact]
	public void StartFailsForEmptyOrDisposedVersionAndMissingFile() {
		using var empty = new LorderoVersion();
		var disposed = new LorderoVersion(1);
		disposed.Dispose();
		using var version = new LorderoVersion(1);
		Assert.False(LorderoVersion.StartLorderoVersion(empty));
		Assert.False(LorderoVersion.StartLorderoVersion(disposed));
		// A non-empty version still fails when the path does not exist.
		Assert.False(LorderoVersion.StartLorderoVersion(version, "/no/such/file.dae"));
	}
}
