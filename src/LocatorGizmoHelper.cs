/*
 * Component holding a gizmo colour and a preference key. ItemCreator removes it from cloned
 * locator children.
 */
using UnityEngine;

public class LocatorGizmoHelper : MonoBehaviour
{
	private const string editorPrefLocatorGizmoEnabledStatus = "EditorPrefLocatorGizmoEnabledStatus";

	[SerializeField]
	private Color gizmoColor = Color.yellow;

	private void Start()
	{
	}
}
