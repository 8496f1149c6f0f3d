/*
 * Holds a tab's index and visuals for TabSwitcher; a click plays the tab sound and switches to
 * num.
 */
using UnityEngine;
 
public class TabClick : MonoBehaviour {
public int num;
public TabSwitcher ts;
public Sprite tabActive;
public Sprite tabPassive;
public GameObject iconActive;
public GameObject iconPassive;
void OnClick(){
SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Tab"]);
ts.SwitchTab(num);
}
} 
