namespace Spine {
	/// <summary>
	/// The interface for a loader that knows how to create textures for atlas pages or unload textures.</summary>
	/// <remarks>
	/// See esotericsoftware.com/spine-loading-skeleton-data#Atlas for more information.</remarks>
	public interface TextureLoader {
		/// <summary>
		/// Load is called per atlas page and should attach the created texture to the page. Unload
		/// later receives that texture as a plain object.
		/// </summary>
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}
}
