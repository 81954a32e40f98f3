namespace Match3 {
	/// <summary>
	/// The container's clip events: "OnStartFall" when the cell may be refilled, then
	/// "OnAnimationComplete"; the same hooks as the drop effects' DropDestroyAnimationComponent.
	/// </summary>
	public class ContainerAnimationComponent : DropDestroyAnimationComponent {
	}
}
