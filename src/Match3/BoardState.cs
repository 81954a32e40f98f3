/*
 * States a match-three board can be in.
 */
namespace Match3 {
	public enum BoardState {
		Unlocked,
		Lock,
		Complete,
		Fail
	}
}
