/*
 * Subclass adding no members; it inherits all behaviour from AnimationCompleteComponent unchanged.
 */
namespace Match3 {
	public class DropSwapAnimationComponent : AnimationCompleteComponent {
	}
}
