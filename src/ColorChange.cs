/*
 * On start, tints this object's Image with the shared top color and keeps the image's own alpha.
 * The default transparent black counts as unset and changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorChange : MonoBehaviour
{
    private void Start()
    {
        if(Background_Handler.globalColor != new Color(0, 0, 0, 0))
        {
            GetComponent<Image>().color = new Color(Background_Handler.globalColor.r, Background_Handler.globalColor.g, Background_Handler.globalColor.b, GetComponent<Image>().color.a);
        }
    }
}
