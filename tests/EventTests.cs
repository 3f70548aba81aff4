/*
 * Checks event delivery and lifetime in the settings, toast and camera-view wrappers. Every
 * subscribed progress handler runs with an integer state turned into the enum. Dispatch with no
 * handlers and repeated Dispose must not throw. A raised toast reaches subscribers as the same
 * object. Camera views compare equal only to themselves, even when their hash codes match.
 */
using System.Collections.Generic;
using LiveSyncNET;
using Xunit;

public class EventTests {
	[Fact]
	public void ProgressReachesEveryHandler() {
		using var settings = new LiveSyncColladaSettings();
		var seen = new List<(LiveSyncColladaState, float)>();
		settings.ProgressEvent += (state, progress) => seen.Add((state, progress));
		settings.ProgressEvent += (state, progress) => seen.Add((state, progress));
		// State 6 is expected to arrive as ExportGeometryLibrary, and the two equal entries show
		// that both handlers ran.
		settings.Dispatch(6, 0.5f);
		Assert.Equal(new[] { (LiveSyncColladaState.ExportGeometryLibrary, 0.5f), (LiveSyncColladaState.ExportGeometryLibrary, 0.5f) }, seen);
	}

	[Fact]
	public void UnknownStateArrivesUndefinedAndNoHandlerIsSafe() {
		var settings = new LiveSyncColladaSettings();
		// Dispatching before anyone subscribes must not throw.
		settings.Dispatch(1, 0f);
		LiveSyncColladaState received = LiveSyncColladaState.None;
		settings.ProgressEvent += (state, progress) => received = state;
		// 42 is expected to come through as the same number cast to the enum, not mapped to a
		// named value.
		settings.Dispatch(42, 1f);
		Assert.Equal((LiveSyncColladaState)42, received);
		settings.Dispose();
		settings.Dispose();
	}

	/// <summary>
	/// Gives the test a public way to call the inherited raise_ToastEvent.
	/// </summary>
	class RaisingToast : LiveSyncWinToast {
		public void Raise(ToastNotificationEvent ev) => raise_ToastEvent(ev);
	}

	[Fact]
	public void ToastHandlerGetsTheRaisedEvent() {
		var toast = new RaisingToast();
		var ev = new ToastNotificationEvent { eventType = ToastNotificationEventType.DISMISSED_TIMED_OUT };
		ToastNotificationEvent received = null;
		toast.ToastEvent += e => received = e;
		toast.Raise(ev);
		// Same checks reference identity, so the handler must get the raised object and not a
		// copy.
		Assert.Same(ev, received);
		toast.Dispose();
		toast.Dispose();
	}

	[Fact]
	public void CameraViewsEqualOnlyThemselves() {
		LiveSyncCameraView none = null;
		var view = new LiveSyncCameraView();
		var other = new LiveSyncCameraView();
		Assert.True(none == null);
		Assert.True(view != null);
#pragma warning disable CS1718
		Assert.True(view == view);
#pragma warning restore CS1718
		Assert.False(view == other);
		var byHash = new Dictionary<int, LiveSyncCameraView>();
		var next = new LiveSyncCameraView();
		// TryAdd returns false at the first repeated hash, which leaves two different views with
		// equal hash codes.
		while (byHash.TryAdd(next.GetHashCode(), next)) {
			next = new LiveSyncCameraView();
		}
		// Equal hashes must not make two different views equal.
		Assert.False(next == byHash[next.GetHashCode()]);
		view.Dispose();
		view.Dispose();
	}
}
