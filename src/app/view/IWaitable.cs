namespace com.quaretra.superstar.app.view {
	/// <summary>
	/// Something that callers wait for until it reports IsDone (a view whose textures are ready, ...).
	/// </summary>
	public interface IWaitable {
		bool IsDone { get; }
	}
}
