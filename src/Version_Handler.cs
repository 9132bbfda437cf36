/*
 * Shows the application version string on this object's Text at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class Version_Handler : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Text>().text = Application.version;
    }
}
