/*
 * Holds a root bone, hidden child bones and a gizmo colour.
 */
using UnityEngine;
[ExecuteInEditMode]
public class IKBoneViewer : MonoBehaviour
{
	public Transform rootNode;

	[HideInInspector]
	public Transform[] childBones;

	public Color gizmoColor = Color.red;
}
