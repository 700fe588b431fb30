namespace Spine {
	public interface TextureLoader {
		/// <summary>
		/// <para>
		/// Load the texture specified by the page. The loader may need to set the Page's rendererObject and
		/// possibly the texture size and reference count.
		/// </para>
		/// </summary>
		void Load (AtlasPage page, string path);
		void Unload (object texture);
	}

	public enum TextureWrap {
		MirroredRepeat, ClampToEdge, Repeat
	}
}
