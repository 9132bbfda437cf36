/*
 * Inspector data only: a panel reference and a tri-panel hide flag.
 */
using UnityEngine;

public class Assigned_Panel : MonoBehaviour
{
    public GameObject panel;
    public bool hideTriPanel;
}
