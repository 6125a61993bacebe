namespace Spine {
	public enum Format
	{
        /// <summary>
        /// Alpha is 0, so an unset Format reads as Alpha.
        /// </summary>
        Alpha, Intensity, LuminanceAlpha, RGB565, RGBA4444, RGB888, RGBA8888
    }
}
