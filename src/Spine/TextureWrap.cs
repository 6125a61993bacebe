namespace Spine {
	/// <summary>Texture wrap modes.</summary>
	public enum TextureWrap {
		/// <summary>
		/// Wrap modes for atlas pages. MirroredRepeat is 0.
		/// </summary>
		MirroredRepeat, ClampToEdge, Repeat
	}
}
