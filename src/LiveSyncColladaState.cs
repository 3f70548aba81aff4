/*
 * Numbers the Collada states from None (0) through Initializing and eight export steps to Complete
 * (9).
 */
namespace LiveSyncNET
{
    public enum LiveSyncColladaState
    {
        None = 0,
        Initializing = 1,
        ExportAssets = 2,
        ExportImageLibrary = 3,
        ExportEffectsLibrary = 4,
        ExportMaterialsLibrary = 5,
        ExportGeometryLibrary = 6,
        ExportNodeLibrary = 7,
        ExportPluginOptions = 8,
        Complete = 9,
    }
}
