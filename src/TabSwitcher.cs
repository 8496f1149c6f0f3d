/*
 * Shows one panel at a time: every tab is set passive, then the chosen tab gets its TabClick's
 * active sprite and icon, and its panel is enabled. Start opens tab 0 without repositioning, and
 * Update keeps the active tab's news object hidden.
 */
using UnityEngine;
 
public class TabSwitcher : MonoBehaviour 
{
public UI2DSprite[] tabs;
TabClick[] tabClicks;
public GameObject[] panels;
public GameObject[] news;
int activeTab;
	/// <summary>
	/// Both colors are white, so tabs differ only by sprite and icons.
	/// </summary>
	Color activeColor = new Color(1f,1f,1f);
	Color inactiveColor = new Color(1f,1f,1f);	
void Start ()
{
SwitchTab(0, false);
}
/// <summary>
/// tabs, panels and news must each have an entry at tab; every tab needs a TabClick component on
/// the same object.
/// </summary>
public void SwitchTab (int tab, bool repos = true) 
{
activeTab = tab;
for(int i = 0; i < tabs.Length; i++)
{
tabs[i].color = inactiveColor;
tabs[i].sprite2D = tabs[i].gameObject.GetComponent<TabClick>().tabPassive;
tabs[i].gameObject.GetComponent<TabClick>().iconPassive.SetActive(true);
tabs[i].gameObject.GetComponent<TabClick>().iconActive.SetActive(false);
}
tabs[tab].color = activeColor;
tabs[tab].sprite2D = tabs[tab].gameObject.GetComponent<TabClick>().tabActive;
tabs[tab].gameObject.GetComponent<TabClick>().iconPassive.SetActive(false);
tabs[tab].gameObject.GetComponent<TabClick>().iconActive.SetActive(true);
for(int l = 0; l < panels.Length; l++)
{
panels[l].SetActive(false);
}
panels[tab].SetActive(true);
news[tab].SetActive(false);
// Only tabs 0 and 1 have tables to reposition.
if(repos){
if(tab == 0){
UIController.Instance.tables[0].Reposition();
}
if(tab == 1){
UIController.Instance.tables[1].Reposition();
}
} 
}
void Update(){
if(news[activeTab].activeInHierarchy){
news[activeTab].SetActive(false);
}
}
}
