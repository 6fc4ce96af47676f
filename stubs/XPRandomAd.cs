// Stand-in for the XPRandomAd ad service: it shows no ad.
using UnityEngine;

public class XPRandomAd : MonoBehaviour
{
    public void CheckVidTime() { }
}
