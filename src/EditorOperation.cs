using System;
using System.Collections.Generic;

/// <summary>
/// One entry of the editor's undo or redo stack: the replay method and the values it needs.
/// Running Action(Parameters) performs the step and pushes its inverse on the other stack.
/// </summary>
public class EditorOperation
{
	public Action<Dictionary<string, object>> Action { get; private set; }
	public Dictionary<string, object> Parameters { get; private set; }

	public EditorOperation(Action<Dictionary<string, object>> action, Dictionary<string, object> parameters)
	{
		Action = action;
		Parameters = parameters;
	}
}
