/*
 * Wraps a native version and starts it with the running executable's path, then merges a small
 * geometry into a larger one three times and prints the offsets after each attempt.
 */
using System;
using LiveSyncNET;

using (var version = new LorderoVersion(4, 2)) {
	Console.WriteLine($"Major: {version.Major}, IsEmpty: {version.IsEmpty}");
	Console.WriteLine($"Started with {Environment.ProcessPath}: {LorderoVersion.StartLorderoVersion(version, Environment.ProcessPath)}");
}

using (var whole = new LiveSyncGeometry(8, 12, 1))
using (var part = new LiveSyncGeometry(4, 6, 1)) {
	// Offsets start at zero and pass by ref, so each Merge continues where the previous one
	// stopped; the part fits twice into 8 points and 12 indices.
	ulong pointOfs = 0, indicesOfs = 0;
	for (int i = 1; i <= 3; i++) {
		bool merged = whole.Merge(part, ref pointOfs, ref indicesOfs);
		Console.WriteLine($"Merge {i}: {merged}, pointOfs {pointOfs}, indicesOfs {indicesOfs}");
	}
}
