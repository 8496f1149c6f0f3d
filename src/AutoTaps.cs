/*
 * Forwards ActivateAutoTaps to the assigned TapTap's ActivateMe.
 */
using UnityEngine;

public class AutoTaps : MonoBehaviour {
    public TapTap taptap;


    public void ActivateAutoTaps()
    {
        taptap.ActivateMe();
    }
}
