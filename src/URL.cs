/// <summary>
/// Server roots under the names RnRURL builds its endpoints on; the same roots as RnRURL.ServerURL.
/// </summary>
public static class URL {
	public const string requestURL = RnRURL.ServerURL.baseURL;
	public const string dataUrl = RnRURL.ServerURL.dataURL;
}
