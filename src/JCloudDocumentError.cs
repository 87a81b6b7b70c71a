public enum JCloudDocumentError
{
	/// <summary>
	/// PluginError is 0, so an unset error field reads as PluginError.
	/// </summary>
	PluginError,
    InvalidArguments,
    DocumentNotFound,
    OverwriteError,
    NativeError,					// error reported back to the plugin from iOS
    CloudUnavailable,
    InvalidVersionIdentifier,
    InvalidVersionsHash,
	DownloadTimeout,
	InvalidPlatform,
	SyncError
};
