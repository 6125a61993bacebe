namespace Spine {
	/// <summary>
	/// The interface for a loader that knows how to create attachments..</summary>
	/// <remarks>
	/// See esotericsoftware.com/spine-loading-skeleton-data#AttachmentLoader for more information.</remarks>
	public interface AttachmentLoader {
		/// <returns>May be null to not load any attachment.</returns>
		RegionAttachment NewRegionAttachment (Skin skin, string name, string path);

		/// <returns>May be null to not load any attachment.</returns>
		MeshAttachment NewMeshAttachment (Skin skin, string name, string path);

		/// <returns>May be null to not load any attachment.</returns>
		SkinnedMeshAttachment NewSkinnedMeshAttachment (Skin skin, string name, string path);

		/// <returns>May be null to not load any attachment.</returns>
		BoundingBoxAttachment NewBoundingBoxAttachment (Skin skin, string name);
	}
}
