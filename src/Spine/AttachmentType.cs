namespace Spine {
	/// <summary>
	/// Attachment类型
	/// </summary>
	public enum AttachmentType {
		region, 
		boundingbox, 
		mesh, 
		skinnedmesh
	}
}
