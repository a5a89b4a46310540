// A stand-in for the game's ad service, which is not rebuilt: it shows nothing and logs that an
// interstitial ad would show.
using UnityEngine;

public class AdScript : MonoBehaviour
{
    public void showInterstitialAd()
    {
        Debug.Log("An interstitial ad would show here.");
    }
}
