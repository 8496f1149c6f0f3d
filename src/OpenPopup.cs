/*
 * On click, plays the click sound, shows popup, marks its window type open and optionally pauses;
 * for ads, it shows an interstitial half a second later.
 */
using UnityEngine;
using System.Collections;
 
public class OpenPopup : MonoBehaviour{
public GameObject popup;
public bool isAds;
public bool toPause;
WaitForSecondsRealtime adsDelay;
public UIController.Type type = UIController.Type.Default;

IEnumerator InterstAds(){
yield return adsDelay;
AdMob.Instance.ShowInterstitialBanner();
}
void Start(){
// Uses unscaled time, so Time.timeScale does not stretch the delay.
adsDelay = new WaitForSecondsRealtime(0.5f);
}
void OnClick(){
SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
popup.SetActive(true);
UIController.Instance.SetWindowStatus(type, true);
if(toPause){
GameController.Instance.SetPause(true);
}
if(isAds && AdMob.Instance){
StartCoroutine(InterstAds());
}
}
} 
