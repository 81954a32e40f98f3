/*
 * An empty TaskCommand subclass that serves as the shared base type for unlock commands.
 */
using RSG;
using UnityEngine;

public class UnlockCommand : TaskCommand
{
}
