/*
 * Names the four attachment kinds; region is 0, so it is the default value.
 */
namespace Spine {
	public enum AttachmentType {
		region, boundingbox, mesh, skinnedmesh
	}
}
