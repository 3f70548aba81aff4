using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LiveSyncNET {
	public partial class LiveSyncColladaSettings : IDisposable {
		public delegate void ExporterCallback(LiveSyncColladaState state, float progress);


		/// <summary>
		/// Casts without a range check, so an unknown native state reaches handlers as an undefined
		/// enum value.
		/// </summary>
		internal void Dispatch(uint state, float progress) {
			ProgressEvent?.Invoke((LiveSyncColladaState)state, progress);
		}


		internal unsafe void* liveColladaSettings; //LiveSyncDocument::ColladaSettings*

		private static unsafe void DeleteStructLiveSyncColladaSettings(void* ptr) {
			Marshal.FreeHGlobal((IntPtr)ptr);
		}


		/// <summary>
		/// This object will be pinned in the memory and passed as a handle to the dll.
		/// The data behind this handle will be accessible (read and write) by the dll until
		/// we free the handle. Directly after, The GC might clear this object and any access through
		/// this handle will give some unexpected behavior.
		/// </summary>
		internal GCHandle delegateHandle;


		public event ExporterCallback ProgressEvent;

		protected void raise_ProgressEvent(LiveSyncColladaState state, float progress) {
			ProgressEvent?.Invoke(state, progress);
		}


		#region clean up

		private void DisposeExplicitly() {
			ReleaseNative();
		}


		private unsafe void ReleaseNative() {
			void* ptrToRelease = liveColladaSettings;


			if (ptrToRelease != null) {
				// Settings are released before their memory is deleted; the reverse order would
				// work on freed memory.
				LiveCollada.Settings_release(ptrToRelease);

				DeleteStructLiveSyncColladaSettings(ptrToRelease);
			}


			liveColladaSettings = null;

			// Freed after the native settings are gone, so the dll can no longer use it. The check
			// avoids Free throwing on an unallocated handle.
			if (delegateHandle.IsAllocated) {
				delegateHandle.Free();
			}
		}


		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if (disposing) {
				DisposeExplicitly();
			}
			else {
				ReleaseNative();
			}
		}


		~LiveSyncColladaSettings() {
			Dispose(false);
		}


		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
