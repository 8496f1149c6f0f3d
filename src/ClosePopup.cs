/*
 * On click, plays the click sound, marks the window type closed, destroys or hides popup, and
 * optionally unpauses the game.
 */
using UnityEngine;
 
public class ClosePopup : MonoBehaviour {
public bool toDestroy;
public bool toUnpause;
public GameObject popup;
public UIController.Type type = UIController.Type.Default;
void OnClick(){
SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Click"]);
UIController.Instance.SetWindowStatus(type, false);

if(toDestroy){
Destroy(popup);
}
else
{
popup.SetActive(false);
}
if(toUnpause){
GameController.Instance.SetPause(false);
}
}
} 
