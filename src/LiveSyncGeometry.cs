/*
 * Wraps a native geometry record kept in a 48-byte unmanaged block that each constructor allocates
 * and passes to LiveCollada.LiveSyncGeometry_new. The pointer that call returns is held in
 * liveGeometry. Clear, Merge and numberOfVertices return 0, return false or do nothing when that
 * pointer is null. ReleaseNative has the native side release the geometry, frees the block and
 * then nulls the pointer, so a second Dispose or a later finalizer run does nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LiveSyncNET {
	public partial class LiveSyncGeometry : IDisposable {


		/// <summary>
		/// Plain option holder whose constructor sets leafMaxCapacity to 2000 and treeMaxDepth to
		/// 350, turns logging off, and turns keepSmoothing and closedMesh on.
		/// </summary>
		public class ProcessorOptions {
			public ulong leafMaxCapacity;
			public ulong treeMaxDepth;
			public bool logEnabled;
			public bool keepSmoothing;
			public bool closedMesh;

			public ProcessorOptions() {
				leafMaxCapacity = 2000;
				treeMaxDepth = 350;
				logEnabled = false;
				keepSmoothing = true;
				closedMesh = true;
			}
		}
		internal unsafe void* liveGeometry;

		// Size of struct LiveSyncGeometry in stubs/LiveCollada.c: three uint64 counts and three pointers.
		private const int SizeOfLiveSyncGeometry = 48;

		private static IntPtr NewStructLiveSyncGeometry() {
			return Marshal.AllocHGlobal(SizeOfLiveSyncGeometry);
		}

		private static unsafe void DeleteStructLiveSyncGeometry(void* ptr) {
			Marshal.FreeHGlobal((IntPtr)ptr);
		}

		public unsafe LiveSyncGeometry(ulong nPoints, UInt64 nIndices, UInt64 nUVSet) {
			liveGeometry = null;
			void* ptrMem = (void*)NewStructLiveSyncGeometry();
			void* created = null;
			// If the native initializer throws, the block is freed before the exception is
			// rethrown, so liveGeometry stays null and the block is not left allocated.
			try {
				if (ptrMem != null) {
					created = LiveCollada.LiveSyncGeometry_new(ptrMem, nPoints, nIndices, nUVSet);
				}
			}
			catch {
				if (ptrMem != null) {
					DeleteStructLiveSyncGeometry(ptrMem);
				}
				throw;
			}
			liveGeometry = created;
		}

		public unsafe LiveSyncGeometry() {
			liveGeometry = null;
			void* ptrMem = (void*)NewStructLiveSyncGeometry();
			void* created = null;
			try {
				if (ptrMem != null) {
					// The default geometry is created with zero points, zero indices and one UV
					// set.
					created = LiveCollada.LiveSyncGeometry_new(ptrMem, 0, 0, 1);
				}
			}
			catch {
				if (ptrMem != null) {
					DeleteStructLiveSyncGeometry(ptrMem);
				}
				throw;
			}
			liveGeometry = created;
		}


		#region clean up

		private void DisposeExplicitly() {
			ReleaseNative();
		}


		private unsafe void ReleaseNative() {
			void* ptrToRelease = liveGeometry;



			if (ptrToRelease != null) {
				// The native release runs while the block is still allocated, and only then is the
				// block freed.
				LiveCollada.LiveSyncGeometry_release(ptrToRelease);

				DeleteStructLiveSyncGeometry(ptrToRelease);
			}

			liveGeometry = null;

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


		~LiveSyncGeometry() {
			Dispose(false);
		}


		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion


		public unsafe void Clear() {
			void* ptrA = liveGeometry;
			if (ptrA != null) {
				LiveCollada.LiveSyncGeometry_clear(ptrA);
			}
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public bool Merge(LiveSyncGeometry srcGeometry, ref UInt64 pointOfs, ref UInt64 indicesOfs) {
			return Merge(srcGeometry, ref pointOfs, ref indicesOfs, null, false, false);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public unsafe bool Merge(LiveSyncGeometry srcGeometry, ref UInt64 pointOfs, ref UInt64 indicesOfs, float[] matrix, bool flipFaces, bool flipV) {
			bool merged;
			void* ptrA = liveGeometry;
			// srcGeometry must not be null because its handle is read directly. If either wrapper
			// has been disposed, the merge is skipped and false is returned with pointOfs and
			// indicesOfs unchanged.
			void* ptrB = srcGeometry.liveGeometry;
			if (ptrA != null && ptrB != null) {
				merged = LiveCollada.LiveSyncGeometry_merge(ptrA, ptrB, ref pointOfs, ref indicesOfs, matrix, flipFaces, flipV);
			}
			else {
				merged = false;
			}
			return merged;
		}



		public unsafe ulong numberOfVertices {
			get {
				UInt64 numberOfVertices;
				void* ptrA = liveGeometry;
				if (ptrA != null) {
					// Reads the first 64-bit field of the native struct in place instead of
					// calling into native code.
					numberOfVertices = *(ulong*)ptrA;
				}
				else {
					numberOfVertices = 0;
				}
				return numberOfVertices;
			}
		}
	}
}
