namespace Spine {
	/// <summary>Determines how images are composited together.</summary>
	/// <remarks>
	/// See <a href='http://esotericsoftware.com/spine-using-runtimes#Blend-modes'>Blend modes</a> in the Spine Runtimes
	/// Guide.</remarks>
	public enum BlendMode {
		/// <summary>
		/// Compositing modes for slots. Values follow declaration order starting at normal = 0.
		/// </summary>
		normal, additive, multiply, screen
	}
}
