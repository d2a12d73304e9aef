/*
 * Shows the stored best wave value whenever this object becomes enabled.
 */
using UnityEngine;
using TMPro;
public class BestWave : MonoBehaviour
{
    public TMP_Text besttext;
    private void OnEnable()
    {
        besttext.text ="Best Wave - " + PlayerPrefs.GetFloat("BestWave").ToString();
    }

}
