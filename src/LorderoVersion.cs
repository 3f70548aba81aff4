/*
 * Wraps a 16-byte unmanaged block of four ints that LiveCollada.LorderoVersion_new fills from the
 * constructor arguments, with each omitted part passed as 0. The returned pointer, kept in
 * lorderoVersion, is the only state. StartLorderoVersion, Major and IsEmpty check it for null
 * first, so after Dispose they return false, 0 and true without calling native code. Disposal
 * frees the block with no native release call and nulls the pointer, so a later Dispose or
 * finalizer run does nothing.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace LiveSyncNET {
	public partial class LorderoVersion : IDisposable {
		internal unsafe void* lorderoVersion; //LorderoVersion


		[return: MarshalAs(UnmanagedType.U1)]
		public static bool StartLorderoVersion(LorderoVersion version, string filePath) {
			// Forwards with a timeout of -1; the overload that takes only a version also passes an
			// empty path.
			return StartLorderoVersion(version, filePath, -1);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public static bool StartLorderoVersion(LorderoVersion version) {
			return StartLorderoVersion(version, "", -1);
		}
		[return: MarshalAs(UnmanagedType.U1)]
		public static unsafe bool StartLorderoVersion(LorderoVersion version, string filePath, int timeout) {
			bool started;
			// A null version argument throws here before any native call, while a disposed version
			// makes the method return false.
			void* ptrA = version.lorderoVersion;
			if (ptrA != null) {
				started = LiveCollada.LorderoVersion_start(ptrA, filePath, timeout);
			}
			else {
				started = false;
			}
			return started;
		}


		// Size of struct LorderoVersion in stubs/LiveCollada.c: four ints.
		private const int SizeOfLorderoVersion = 16;

		private static IntPtr NewStructLorderoVersion() {
			return Marshal.AllocHGlobal(SizeOfLorderoVersion);
		}

		private static unsafe void DeleteStructLorderoVersion(void* ptr) {
			Marshal.FreeHGlobal((IntPtr)ptr);
		}


		public unsafe LorderoVersion(int major, int minor, int revision, int build) {
			lorderoVersion = null;
			void* ptrMem = (void*)NewStructLorderoVersion();
			void* created = null;
			try {
				if (ptrMem != null) {
					created = LiveCollada.LorderoVersion_new(ptrMem, major, minor, revision, build);
				}
			}
			catch { 
				// If the native initializer throws, the block is freed and the exception rethrown,
				// leaving lorderoVersion null.
				if (ptrMem != null) {
					DeleteStructLorderoVersion(ptrMem);
				}
				throw;
			}
			lorderoVersion = created;
		}
		/// <summary>
		/// Same as the four-part constructor with build passed as 0, so (1, 2, 3) is sent to native
		/// code as 1, 2, 3, 0.
		/// </summary>
		public unsafe LorderoVersion(int major, int minor, int revision) {
			lorderoVersion = null;
			void* ptrMem = (void*)NewStructLorderoVersion();
			void* created = null;
			try {
				if (ptrMem != null) {
					created = LiveCollada.LorderoVersion_new(ptrMem, major, minor, revision, 0);
				}
			}
			catch {
				if (ptrMem != null) {
					DeleteStructLorderoVersion(ptrMem);
				}
				throw;
			}
			lorderoVersion = created;
		}
		/// <summary>
		/// Missing parts become 0, so LorderoVersion(4, 2) builds 4.2.0.0.
		/// </summary>
		public unsafe LorderoVersion(int major, int minor) {
			lorderoVersion = null;
			void* ptrMem = (void*)NewStructLorderoVersion();
			void* created = null;
			try {
				if (ptrMem != null) {
					created = LiveCollada.LorderoVersion_new(ptrMem, major, minor, 0, 0);
				}
			}
			catch {
				if (ptrMem != null) {
					DeleteStructLorderoVersion(ptrMem);
				}
				throw;
			}
			lorderoVersion = created;
		}
		/// <summary>
		/// Passes minor, revision and build as 0.
		/// </summary>
		public unsafe LorderoVersion(int major) {
			lorderoVersion = null;
			void* ptrMem = (void*)NewStructLorderoVersion();
			void* created = null;
			try {
				if (ptrMem != null) {
					created = LiveCollada.LorderoVersion_new(ptrMem, major, 0, 0, 0);
				}
			}
			catch {
				if (ptrMem != null) {
					DeleteStructLorderoVersion(ptrMem);
				}
				throw;
			}
			lorderoVersion = created;
		}
		/// <summary>
		/// Passes all four parts as 0.
		/// </summary>
		public unsafe LorderoVersion() {
			lorderoVersion = null;
			void* ptrMem = (void*)NewStructLorderoVersion();
			void* created = null;
			try {
				if (ptrMem != null) {
					created = LiveCollada.LorderoVersion_new(ptrMem, 0, 0, 0, 0);
				}
			}
			catch {
				if (ptrMem != null) {
					DeleteStructLorderoVersion(ptrMem);
				}
				throw;
			}
			lorderoVersion = created;
		}


		#region clean up

		private void DisposeExplicitly() {
			ReleaseNative();
		}


		private unsafe void ReleaseNative() {
			void* ptrToRelease = lorderoVersion;


			// The block is freed directly with FreeHGlobal; unlike geometry, no native release
			// function is called first.
			if (ptrToRelease != null) {
				DeleteStructLorderoVersion(ptrToRelease);
			}

			lorderoVersion = null;
		}


		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			// Both branches run the same release, so explicit disposal and finalization free the
			// block in the same way.
			if (disposing) {
				ReleaseNative();
			}
			else {
				ReleaseNative();
			}
		}


		~LorderoVersion() {
			Dispose(false);
		}


		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion

		public unsafe int Major {
			get {
				int major;
				void* ptrA = lorderoVersion;
				if (ptrA != null) {
					// Major is the int at offset 0 of the block and is read in place.
					major = *(int*)ptrA;
				}
				else {
					major = 0;
				}
				return major;
			}
			// Writes straight into native memory; on a disposed version the assignment is ignored
			// without error.
			set {
				void* ptrA = lorderoVersion;
				if (ptrA != null) {
					*(int*)ptrA = value;
				}
			}
		}


		public unsafe bool IsEmpty {
			[return: MarshalAs(UnmanagedType.U1)]
			get {
				bool isEmpty;
				void* ptrA = lorderoVersion;
				if (ptrA != null) {
					isEmpty = LiveCollada.LorderoVersion_isEmpty(ptrA);
				}
				else {
					// A disposed version, or one whose native initializer returned null, counts as
					// empty without a native call.
					isEmpty = true;
				}
				return isEmpty;
			}
		}
	}
}
