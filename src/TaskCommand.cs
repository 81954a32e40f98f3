/*
 * The base for task commands: it holds the source data and an executeInstantly flag, while the
 * default Execute and ProcessCommandData log an error or throw.
 */
using RSG;
using System;
using UnityEngine;

public class TaskCommand
{
	public bool executeInstantly;
	public TaskCommandData commandData;

	public virtual IPromise Execute()
	{
		Debug.LogError("Execute not implemented");
		return null;
	}

	public virtual void ProcessCommandData()
	{
		throw new System.Exception("ProcessCommandData not implemented");
	}
}
