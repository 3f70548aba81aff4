using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LiveSyncNET {
	public partial class LiveSyncCameraView : IDisposable {
		public enum Type : int {
			unknown = 0,
			perspective = 1,
			twoPoint = 2,
			parallel = 3,
			orthographic = 128
		}


		// this handle mixes both C and C++ classes. Declared as a void so we don't have
		// any issue with the compiler when using the cli to expose it to a C#, VB, Java etc
		//
		internal unsafe void* liveCamera; //LiveSyncCameraView

		private static unsafe void DeleteStructLiveSyncCameraView(void* ptr) {
			Marshal.FreeHGlobal((IntPtr)ptr);
		}


		#region operators

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool operator ==(LiveSyncCameraView a, LiveSyncCameraView b) {
			// If both are null, or both are same instance, return true.
			if (System.Object.ReferenceEquals(a, null) &&
				System.Object.ReferenceEquals(b, null)) {
				return true;
			}

			// If one is null, but not both, return false.
			if (((object)a == null) || ((object)b == null)) {
				return false;
			}

			// Two non-null wrappers count as equal only when they are the same instance; distinct
			// views can share a hash code.
			return System.Object.ReferenceEquals(a, b);
		}


		[return: MarshalAs(UnmanagedType.U1)]
		public static bool operator !=(LiveSyncCameraView a, LiveSyncCameraView b) {
			return !(a == b);
		}

		#endregion


		#region clean up

		private void DisposeExplicitly() {
			ReleaseNative();
		}


		private unsafe void ReleaseNative() {
			// Copying to a local and nulling the field afterwards make a repeated call, or the
			// finalizer after Dispose, do nothing.
			void* ptrToRelease = liveCamera;


			if (ptrToRelease != null) {
				DeleteStructLiveSyncCameraView(ptrToRelease);
			}

			liveCamera = null;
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


		/// <summary>
		/// Dispose suppresses this finalizer. Both paths end in ReleaseNative, which tolerates a
		/// null pointer.
		/// </summary>
		~LiveSyncCameraView() {
			Dispose(false);
		}


		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion


	}
}
