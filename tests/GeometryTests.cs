/*
 * Exercises sizing, clearing, disposal and merging of the geometry wrapper. Vertex counts follow
 * the constructor and drop to zero after Clear or Dispose. Merges advance the shared offsets until
 * the destination is full. A disposed geometry on either side makes Merge fail and leaves the
 * offsets untouched.
 */
using LiveSyncNET;
using Xunit;

public class GeometryTests {
	[Fact]
	public void BuffersAreSizedClearedAndDisposedOnce() {
		var geometry = new LiveSyncGeometry(5, 9, 2);
		using var empty = new LiveSyncGeometry();
		Assert.Equal(5UL, geometry.numberOfVertices);
		Assert.Equal(0UL, empty.numberOfVertices);
		geometry.Clear();
		Assert.Equal(0UL, geometry.numberOfVertices);
		geometry.Dispose();
		// A second Dispose must do nothing, and the count stays at zero.
		geometry.Dispose();
		Assert.Equal(0UL, geometry.numberOfVertices);
	}

	[Fact]
	public void MergesUntilThePartNoLongerFits() {
		using var whole = new LiveSyncGeometry(6, 6, 1);
		using var part = new LiveSyncGeometry(3, 3, 1);
		ulong pointOfs = 0, indicesOfs = 0;
		// Sixteen floats: a 4x4 identity except for a 2 as the fourth value.
		float[] matrix = { 1, 0, 0, 2, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 };

		Assert.True(whole.Merge(part, ref pointOfs, ref indicesOfs));
		Assert.True(whole.Merge(part, ref pointOfs, ref indicesOfs, matrix, true, true));
		// Each 3-point, 3-index part moves the offsets 0 to 3 to 6, which exactly fills the 6-by-6
		// destination.
		Assert.Equal((6UL, 6UL), (pointOfs, indicesOfs));
		// A third part would need room up to 9, so the merge fails and the offsets stay at 6.
		Assert.False(whole.Merge(part, ref pointOfs, ref indicesOfs));
		Assert.Equal((6UL, 6UL), (pointOfs, indicesOfs));
	}

	[Fact]
	public void MergeFailsWithoutANativeGeometry() {
		using var whole = new LiveSyncGeometry(6, 6, 1);
		var part = new LiveSyncGeometry(3, 3, 1);
		part.Dispose();
		ulong pointOfs = 0, indicesOfs = 0;
		Assert.False(whole.Merge(part, ref pointOfs, ref indicesOfs));
		// The merge also fails when the destination is the disposed geometry.
		Assert.False(part.Merge(whole, ref pointOfs, ref indicesOfs));
		Assert.Equal((0UL, 0UL), (pointOfs, indicesOfs));
	}
}
