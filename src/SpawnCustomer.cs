using FluxCore;
using UnityEngine;
using Zenject;

/// <summary>
/// Spawns customer for the next order ticket in queue (even if there's no more orders left)
/// </summary>
public class SpawnCustomer : CutsceneCommand {
	[Inject] private CustomerManager _customerManager;
		
	public override void Start() {
		base.Start();

		// The command completes straight after this call, without waiting for the customer to
		// arrive.
		_customerManager.ForceSpawnCustomerGroup(true);
		Complete();
	}

	public override void Complete() {
		base.Complete();
	}

	public override CutsceneCommandResponse GetCommandResponse() {
		return null;
	}

	public override void ProcessCommandData() {
		if (commandData == null) {
			return;
		}
	}
}
