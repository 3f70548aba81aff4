using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LiveSyncNET {
	public partial class LiveSyncWinToast : IDisposable {


		public delegate void ToastCallback(ToastNotificationEvent ev);


		internal unsafe void* liveToast; //LiveSyncWinToast

		private static unsafe void DeleteStructLiveSyncWinToast(void* ptr) {
			Marshal.FreeHGlobal((IntPtr)ptr);
		}


		/// <summary>
		/// This object will be pinned in the memory and passed as a handle to the dll.
		/// The data behind this handle will be accessible (read and write) by the dll until
		/// we free the handle. Directly after, The GC might clear this object and any access through
		/// this handle will give some unexpected behavior.
		/// </summary>
		internal GCHandle delegateHandle;


		public event ToastCallback ToastEvent;

		protected void raise_ToastEvent(ToastNotificationEvent ev) {
			ToastEvent?.Invoke(ev);
		}


		#region clean up

		private void DisposeExplicitly() {
			ReleaseNative();
		}


		private unsafe void ReleaseNative() {
			void* ptrToRelease = liveToast;


			if (ptrToRelease != null) {
				DeleteStructLiveSyncWinToast(ptrToRelease);
			}

			// The field is nulled before the handle is freed, so a repeat call neither deletes the
			// struct twice nor frees the handle twice.
			liveToast = null;

			// The pinned handle outlives the native toast object, so the dll cannot reach it after
			// it is freed.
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


		~LiveSyncWinToast() {
			Dispose(false);
		}


		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
