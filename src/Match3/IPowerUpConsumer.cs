namespace Match3 {
	/// <summary>
	/// Fires one kind of power-up; Clear forgets what is left over from the previous level.
	/// </summary>
	public interface IPowerUpConsumer {
		void Clear();
	}
}
