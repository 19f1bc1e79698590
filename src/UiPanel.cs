/*
 * An empty type that marks a panel object for PanelManager.
 */
using UnityEngine;

public class UiPanel : MonoBehaviour
{
}
