/*
 * Each time the object is enabled, it is either destroyed or deactivated after timer seconds.
 */
using UnityEngine;
using System.Collections;
 
public class AutoHidePopup : MonoBehaviour {
public bool toDestroy;
public float timer = 1.5f;
WaitForSeconds timerDelay;

IEnumerator Disable(){
yield return timerDelay;
gameObject.SetActive(false);
}
void OnEnable(){
if(toDestroy){
Destroy(gameObject, timer);
}else{
// The wait is rebuilt on each enable, so a changed timer takes effect.
timerDelay = new WaitForSeconds(timer);
StartCoroutine(Disable());
}
}
} 
