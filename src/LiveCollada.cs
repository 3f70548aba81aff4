/*
 * Declares the native LiveCollada entry points, grouped by the native object each works on. The
 * _new functions take a memory pointer and return an object pointer. The other functions take that
 * pointer first, so a wrapper must keep it until the matching release call.
 */
using System.Runtime.InteropServices;

namespace LiveSyncNET {
	/// <summary>
	/// Entry points of the native LiveCollada dll. bools cross as one byte.
	/// </summary>
	internal static unsafe class LiveCollada {
		/// <summary>
		/// Given without a file extension, so the runtime adds the platform's library naming when
		/// it probes.
		/// </summary>
		private const string Dll = "LiveCollada";


		#region LorderoVersion

		[DllImport(Dll)]
		internal static extern void* LorderoVersion_new(void* mem, int major, int minor, int revision, int build);

		[DllImport(Dll)]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LorderoVersion_isEmpty(void* version);

		[DllImport(Dll)]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LorderoVersion_start(void* version, string filePath, int timeout);

		#endregion


		#region LiveSyncGeometry

		[DllImport(Dll)]
		internal static extern void* LiveSyncGeometry_new(void* mem, ulong nPoints, ulong nIndices, ulong nUVSet);

		[DllImport(Dll)]
		internal static extern void LiveSyncGeometry_release(void* geometry);

		[DllImport(Dll)]
		internal static extern void LiveSyncGeometry_clear(void* geometry);

		/// <summary>
		/// Both offsets pass by reference so the native side can advance them across calls; the
		/// float array is passed as a pointer to its elements.
		/// </summary>
		[DllImport(Dll)]
		[return: MarshalAs(UnmanagedType.U1)]
		internal static extern bool LiveSyncGeometry_merge(void* dst, void* src, ref ulong pointOfs, ref ulong indicesOfs, float[] matrix, [MarshalAs(UnmanagedType.U1)] bool flipFaces, [MarshalAs(UnmanagedType.U1)] bool flipV);

		#endregion


		#region LiveSyncColladaSettings

		/// <summary>
		/// Frees a settings object; it is separate from the geometry and version functions.
		/// </summary>
		[DllImport(Dll)]
		internal static extern void Settings_release(void* settings);

		#endregion
	}
}
