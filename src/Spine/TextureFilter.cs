namespace Spine {
	/// <summary>Texture filter modes.</summary>
	public enum TextureFilter {
		/// <summary>
		/// Nearest = 0. Atlas data is mapped to these members, so reordering shifts every later
		/// value.
		/// </summary>
		Nearest,
		Linear,
		MipMap, //L
		MipMapNearestNearest, //LN
		MipMapLinearNearest, //LL
		MipMapNearestLinear, //NL
		MipMapLinearLinear //TL
	}
}
