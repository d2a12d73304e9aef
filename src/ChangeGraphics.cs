/*
 * Puts the camera object on the pp layer when the GoodGraphics preference is 1, which is also the
 * default, and otherwise on layer 0.
 */
using UnityEngine;

public class ChangeGraphics : MonoBehaviour
{
    public GameObject cameraobj;
    private void Start()
    {
        UpdateGraphics();
    }
   public void UpdateGraphics()
    {
        if (PlayerPrefs.GetInt("GoodGraphics", 1) == 1)
        {
            cameraobj.layer = LayerMask.NameToLayer("pp");
        }
        else
        {
            cameraobj.layer =0 ;
        }
    }
}
