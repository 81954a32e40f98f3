/*
 * Empty base type for the value a command's OnStarted promise resolves with.
 */
using UnityEngine;

public class CutsceneCommandResponse
{
	public CutsceneCommandResponse()
	{

	}
}
