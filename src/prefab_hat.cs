/*
 * Shows exactly one of the front and back hat objects, depending on the side asked for.
 */
using UnityEngine;

public class prefab_hat : MonoBehaviour
{
    public GameObject front, back;

    public void Refresh_Side(bool isFront)
    {
        front.SetActive(isFront);
        back.SetActive(!isFront);
    }
}
