/*
 * Keeps one upgrade's level in PlayerPrefs under "Level" plus type, and Awake rebuilds its boost
 * and prices from that level. Each level costs costCoeff times the previous one, and the boost
 * formula depends on group. UpdateBoost checks funds, calls BuyBoost to raise the level and boost,
 * then spends and reprices before UpdateUI redraws. UpgradeManager's isMax and isX10 flags choose
 * the price and level count, and levelsAvailable carries the max count from CountCostMax.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
public class Upgrade : MonoBehaviour {
public UpgradeManager.Group group;
public int type;
public int level;
[Space(5)]
public float basicCost;
public float cost;
[Space(10)]
public float cost10;
public float costMax;
[Space(5)]
public float basicBoost;
public float upgradeBoost;
[Space(5)]
public UILabel myName;
public Pet.CodeExamples nameLocalizator;
public Pet.CodeExamples upgradeLocalizator;
public UI2DSprite icon;
public UILabel upgradeText;
public UILabel costText;
public UI2DSprite progress;
public UI2DSprite progressBack;
public UI2DSprite progressFull;
public UILabel levelText;
public UILabel plusBonus;
public UILabel critText;
public UIButton btnBuy;
public UnityAction OnUpgrade;
public UI2DSpriteAnimation animation;
public bool isUnlocked = true;
public int maxLevel = 10;
public float costCoeff = 1.1f;
public int levelsAvailable = 1;
public float boostCoeff = 1.1f;
public float mps;
WaitForSeconds awakeDelay;
public float fakeCommonBoost;
private float fakeMult = 1.01251f;
private float fakeCommon = 1.0107f;
private float fakePet = 1.1323826f;
private float costMultHigh = 1.00075f;
private Color premiumColor = new Color(0.011764706f,0.29411766f,0.003921569f);
/// <summary>
/// Multiplier on the level cap maxLevel*rep; it stays 1 until UIDifferent reads it from EraManager,
/// so the CountCostMax call in Awake caps at maxLevel.
/// </summary>
int rep = 1;
int levelsToBuy;
public float findMps;
float CostCoeff(int i){
return costCoeff;
}
/// <summary>
/// Gives basicCost * costCoeff^level, since CostCoeff ignores its index; for example, 100 at 1.1
/// and level 2 gives 121.
/// </summary>
float CountCost(){
float tempCost = basicCost;
for(int i = 0;i < level;i++){
tempCost *= CostCoeff(i);
}
return tempCost;
}
/// <summary>
/// Price of the next ten levels: the next cost times 1 + c + ... + c^9. At c = 1.1 that series is
/// about 15.94, so 100 becomes about 1594.
/// </summary>
float CountCost10(){
float cost = CountCost();
float seriesSum = 0f;
for(int i = 0;i < 10;i++){
seriesSum += Mathf.Pow(costCoeff,i);
}
cost *= seriesSum;
return cost;
}
/// <summary>
/// Adds next-level costs while the running total is affordable and under the cap, and stores the
/// count in levelsAvailable; the first level is included even if unaffordable. For example, with
/// cost 100, c 1.1 and money 250, 210 fits but 331 does not, so it returns 210 with 2 levels.
/// </summary>
float CountCostMax(){
levelsAvailable = 1;

float cost = CountCost();
float costTemp = cost;
float pow = Mathf.Pow(costCoeff,levelsAvailable);

while(CheckMoney(costTemp+cost*pow) && level+levelsAvailable < maxLevel*rep){
costTemp += cost*pow;
levelsAvailable++;
pow = Mathf.Pow(costCoeff,levelsAvailable);
}
return costTemp;
}
IEnumerator UpdateUIOnAwake(){
yield return awakeDelay;
UpdateUI();
}
/// <summary>
/// Multiplier for level level+i: boostCoeff below 250, the costMult entry for its 50-level block up
/// to 999, then costMultHigh.
/// </summary>
float FindCommonBoost(int i = 0){
if (level+i < 250){
return boostCoeff;
}else if(level+i < 1000){
return UpgradeManager.Instance.costMult[(level+i)/50];
}else{
return costMultHigh;
}
}
/// <summary>
/// Uses the same tiers for a 1-based level number, so 251 is the first to use costMult.
/// </summary>
float FindCommonBoost1(int i){
if (i < 251){
return boostCoeff;
}else if(i < 1001){
return UpgradeManager.Instance.costMult[(i-1)/50];
}else{
return costMultHigh;
}
}
/// <summary>
/// Adds boostCoeff per level for the first 250 levels, then only multiplies. fakeCommonBoost is
/// rebuilt alongside, with level i weighted by fakeMult^i and later factors by fakeCommon;
/// boostCoeff 1 at level 3 gives 3 and about 3.038.
/// </summary>
float CalculateCommonBoost(){
fakeCommonBoost = 0f;
float bonus = 0f;
for(int i = 0;i < level;i++){
if(i < 250){
bonus += boostCoeff;
fakeCommonBoost += boostCoeff*Mathf.Pow(fakeMult,i);
}else if(i < 1000){
bonus *= UpgradeManager.Instance.costMult[i/50];
fakeCommonBoost *= UpgradeManager.Instance.costMult[i/50]*fakeCommon;
}else{
bonus *= costMultHigh;
fakeCommonBoost *= costMultHigh*fakeCommon;
}
}
return bonus;
}
/// <summary>
/// Display bonus after levelCount levels, weighted by the precomputed fakeMultPow table; levelCount must
/// stay within that table for the first 250 levels.
/// </summary>
float CalculateCommonBoost(int levelCount){
float bonus = 0f;
float mult = 0f;
for(int i = 0;i < levelCount;i++){
if(i < 250){
mult = UpgradeManager.Instance.fakeMultPow[i];
bonus += boostCoeff*mult;
}else if(i < 1000){
bonus *= UpgradeManager.Instance.costMult[i/50]*fakeCommon;
}else{
bonus *= costMultHigh*fakeCommon;
}
}
return bonus;
}
void Awake(){
awakeDelay = new WaitForSeconds(Random.Range(0f,0.02f));
level = PlayerPrefs.GetInt("Level" + type, 0);

if (level > 0){
if(group == UpgradeManager.Group.car || group == UpgradeManager.Group.pets){
upgradeBoost = boostCoeff*level;
if (group == UpgradeManager.Group.car){
findMps = FindMps(fakeMult);
}else if(group == UpgradeManager.Group.pets){
findMps = FindMps(fakePet);
}
}else if (group == UpgradeManager.Group.common){
upgradeBoost = CalculateCommonBoost();
}else if(group == UpgradeManager.Group.boosters){
upgradeBoost = basicBoost + boostCoeff*(level-1);
}else{
// Other groups compound boostCoeff after the first level; type 1 gets one extra factor here.
upgradeBoost = basicBoost*Mathf.Pow(boostCoeff,level-1);
if (type == 1){
upgradeBoost *= boostCoeff;
}
}
cost = CountCost();
if(group != UpgradeManager.Group.premium){
cost10 = CountCost10();
costMax = CountCostMax();
}
}else{
cost = basicCost;
if(group != UpgradeManager.Group.premium){
cost10 = CountCost10();
costMax = CountCostMax();
}
if (group == UpgradeManager.Group.car ||group == UpgradeManager.Group.pets || group == UpgradeManager.Group.common){
upgradeBoost = basicBoost;
}
}
if(OnUpgrade != null){
OnUpgrade();
}
}
void OnEnable(){
StartCoroutine(UpdateUIOnAwake());
}
void Save(){
PlayerPrefs.SetInt("Level" + type, level);
}
bool CheckMoney(float amount){
return GameController.Instance.money >= amount;
}
bool CheckCrystals(){
return GameController.Instance.crystals >= cost;
}

/// <summary>
/// Raises level and upgradeBoost without spending or repricing; UpdateBoost does both after calling
/// this.
/// </summary>
public void BuyBoost(int levelCount){
SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Upgrade"]);
level += levelCount;
Save();
// After a first single purchase, car and pets add boostCoeff to the basicBoost set in Awake, and
// the other non-common groups start at basicBoost.
if (level < 2){
if(group == UpgradeManager.Group.common){
upgradeBoost = CalculateCommonBoost();
}else if(group == UpgradeManager.Group.car || group == UpgradeManager.Group.pets){
upgradeBoost += boostCoeff;
}else{
upgradeBoost = basicBoost;
}
}else{
if(group == UpgradeManager.Group.common){
upgradeBoost = CalculateCommonBoost();
}else if(group == UpgradeManager.Group.car || group == UpgradeManager.Group.pets){
upgradeBoost = boostCoeff*level;
}else if(group == UpgradeManager.Group.boosters){
upgradeBoost = basicBoost + boostCoeff*(level-1);
}else{
upgradeBoost = basicBoost*Mathf.Pow(boostCoeff,level-1);
}
}
if(OnUpgrade != null){
OnUpgrade();
}
UIUpgradeText();
GameController.Instance.UpdateUpgrades();
}
public void ResetUpgrade(){
level = 0;
Save();
cost = basicCost;
cost10 = CountCost10();
upgradeBoost = 0f;
if(OnUpgrade != null){
OnUpgrade();
}
UpdateUI();
GameController.Instance.UpdateUpgrades();
}
/// <summary>
/// isMax wins over isX10; premium always shows the one-level price in premiumColor.
/// </summary>
void CostText(){
if(UIController.Instance){
if(UpgradeManager.Instance.isMax){
costText.text = UIController.Instance.MoneyParser(costMax);
}else if (UpgradeManager.Instance.isX10){
costText.text = UIController.Instance.MoneyParser(cost10);
}else{
costText.text = UIController.Instance.MoneyParser(cost);
}
}
if(group == UpgradeManager.Group.premium){
costText.color = premiumColor;
costText.text = UIController.Instance.MoneyParser(cost);
}
}
/// <summary>
/// At level 10, type 2 shows 11, type 3 shows 7 and type 4 shows 55; types 6 to 10 show 1, and
/// other types are left untouched.
/// </summary>
void BoostersText(){
switch(type){
case 2:
upgradeLocalizator.SetVal(10f + 0.1f*level, 1, -1f);
break; 
case 3:
upgradeLocalizator.SetVal(5f + level/5f, 1, -1f);
break; 
case 4:
upgradeLocalizator.SetVal(50f*(1 + 0.01f*level), 1, -1f);
break; 
case 5:
upgradeLocalizator.SetVal(15f + 0.1f*level, 1, -1f);
break; 
case 6:
upgradeLocalizator.SetVal(1, 0, -1f);
break; 
case 7:
upgradeLocalizator.SetVal(1, 0, -1f);
break; 
case 8:
upgradeLocalizator.SetVal(1, 0, -1f);
break; 
case 9:
upgradeLocalizator.SetVal(1, 0, -1f);
break; 
case 10:
upgradeLocalizator.SetVal(1, 0, -1f);
break; 
}
}
float CountCommonBonus(float pow){
float addBonus = 0f;
for(int i = 1;i < level+1;i++){
addBonus += FindCommonBoost1(i)*Mathf.Pow(pow,i-1);
}
return addBonus;
}
/// <summary>
/// Computes 1 + pow + ... + pow^(level-1) and caches it in findMps; level 0 or 1 gives 1, and pow
/// 1.01251 at level 3 gives about 3.038.
/// </summary>
float FindMps(float pow){
float addBonus = 1f;
for(int i = 1;i < level;i++){
addBonus += Mathf.Pow(pow,i);
}
findMps = addBonus;
return addBonus;
}
void UIDifferent(){
nameLocalizator.SetVal(1);

if(group == UpgradeManager.Group.car || group == UpgradeManager.Group.common || group == UpgradeManager.Group.pets){
rep = EraManager.Instance.replays;
}
if(level > maxLevel){
progressFull.gameObject.SetActive(true);
}else{
progressFull.gameObject.SetActive(false);
}
// At the cap the buy button and bonus preview hide; premium buttons are not re-shown here.
if(level >= maxLevel*rep){
if(btnBuy){
btnBuy.gameObject.SetActive(false);
}
if (plusBonus){
plusBonus.gameObject.SetActive(false);
}
}else{
if(group != UpgradeManager.Group.premium && btnBuy){
btnBuy.gameObject.SetActive(true);
}
if (plusBonus){
plusBonus.gameObject.SetActive(true);
}
}
if(levelText){
if(group == UpgradeManager.Group.premium){
levelText.text = string.Empty;
}else{
levelText.gameObject.GetComponent<Pet.CodeExamples>().SetVal(level, 1, -1f);
}
}
if(progress){
// Fill within the current block: with maxLevel 10, level 1 is 0, level 10 is 0.9 and level 11
// wraps to 0.
progress.fillAmount = (float)((level - 1)%maxLevel)/maxLevel;
}
}
void UIPlusBonus(){
// isMax overrides isX10, and levelsAvailable is whatever the last CountCostMax left.
levelsToBuy = 1;
if(UpgradeManager.Instance.isX10){
levelsToBuy = 10;
}
if(UpgradeManager.Instance.isMax){
levelsToBuy = levelsAvailable;
}
if(plusBonus){ 
if(group == UpgradeManager.Group.tap){
plusBonus.gameObject.GetComponent<Pet.CodeExamples>().SetVal(levelsToBuy/10f, 1, -1f);
}else if(group == UpgradeManager.Group.car){
float mult = 0;
// Weights come from fakeMultPow, or 1 past its end.
for(int i = 0;i < levelsToBuy;i++){
mult += level+i < UpgradeManager.Instance.fakeMultPow.Length? UpgradeManager.Instance.fakeMultPow[level+i] : 1f;
}
plusBonus.text = "+ " + UIController.Instance.MoneyParser(boostCoeff*50000f*mult) + " MPS";
}else if(group == UpgradeManager.Group.pets){
float pow = 0;
for(int i = 0;i < levelsToBuy;i++){
pow += Mathf.Pow(fakePet,level+i);
}
plusBonus.text = "+ " + UIController.Instance.MoneyParser(boostCoeff*50000f*pow)+ " MPS";
}else if(group == UpgradeManager.Group.common){
float bonus = 0;
float boost = 0;
float weight = 0;
for(int i = 0;i < levelsToBuy;i++){
boost = FindCommonBoost(i);
weight = level+i < UpgradeManager.Instance.fakeMultPow.Length? UpgradeManager.Instance.fakeMultPow[level+i] : 1f;
// Past level 250, a level's preview is the growth of CalculateCommonBoost(level+i) under the
// factor boost*fakeCommon, that is, the total times (factor - 1).
bonus += (level+i < 250? boost*weight : CalculateCommonBoost(level+i)*(boost*fakeCommon-1f ));
}
plusBonus.text = "+ " +UIController.Instance.MoneyParser(bonus*50000f) + " MPS";
if(type == 19){
plusBonus.text = "+ " + levelsToBuy + " min";
}
}else if(group == UpgradeManager.Group.boosters){
plusBonus.text = string.Empty;
}else{
plusBonus.text = string.Empty;
}
}
}
void UIUpgradeText(){
upgradeText.text = string.Empty;
if(group == UpgradeManager.Group.tap){
upgradeLocalizator.SetVal(1, 5, 1, UIController.Instance.MoneyParser(GameController.Instance.totalMpt));
}else if(group == UpgradeManager.Group.common){
// fakeCommonBoost is refreshed only when the parameterless CalculateCommonBoost runs.
upgradeText.text = UIController.Instance.MoneyParser(fakeCommonBoost*50000f) + " MPS";
if (level == 0){
upgradeText.text = string.Empty;
}
}else if(group == UpgradeManager.Group.car){
upgradeText.text = UIController.Instance.MoneyParser(boostCoeff*50000f*FindMps(fakeMult)) + " MPS";
if (level == 0){
upgradeText.text = string.Empty;
}
}else if(group == UpgradeManager.Group.pets){
upgradeText.text = UIController.Instance.MoneyParser(boostCoeff*50000f*FindMps(fakePet)) + " MPS";
if (level == 0){
upgradeText.text = string.Empty;
}
}
}
void UICritText(){
if(type == 19){
// Integer math: level 75 gives 135, which is passed as 2 and 15.
upgradeLocalizator.SetVal((60+level)/60, 2, (60+level)%60);
critText.gameObject.GetComponent<Pet.CodeExamples>().SetVal(1f, 1, -1f);
}
else
if(type == 11 || type == 14 || type == 16 || type == 18 || type == 22){
critText.gameObject.GetComponent<Pet.CodeExamples>().SetVal(2f*level/maxLevel, 1, -1f);
}
}
public void UpdateUI(){
// UIDifferent runs first because it sets rep for the cap; costMax is then refreshed before
// UIPlusBonus and CostText read it and levelsAvailable.
UIDifferent();
if(group != UpgradeManager.Group.premium){
costMax = CountCostMax();
}
UIPlusBonus();
UIUpgradeText();
UICritText();
BoostersText();
CostText();
if(level > 0 && group == UpgradeManager.Group.tap &&level%20 == 0){
GameController.Instance.UpdateGUI(true);
}
}

public void CheckBuyButton(){
// Money changes between checks, so max mode recounts the affordable levels and refreshes the
// preview and price.
if(UpgradeManager.Instance.isMax){
costMax = CountCostMax();
UIPlusBonus();
CostText();
btnBuy.isEnabled = CheckMoney(costMax);
}else if (UpgradeManager.Instance.isX10){
btnBuy.isEnabled = CheckMoney(cost10) && !(level+10 > maxLevel*rep);
}else{
btnBuy.isEnabled = CheckMoney(cost);
}
}
public void CheckPremiumBuy(){
btnBuy.isEnabled = CheckCrystals();
}
public void UpdateBoost(){
if(group == UpgradeManager.Group.premium){
if(CheckCrystals()){
// Truncated to int: a cost of 12.7 spends 12.
GameController.Instance.SpendCrystals((int)cost);
BuyBoost(1);
cost = CountCost();
CostText();
animation.ResetToBeginning();
animation.Play();
}
}else{
// The one-level price gates all modes, so bulk modes buy nothing if even one level is
// unaffordable; the animation and EndTutorial run before the bulk check.
if(CheckMoney(cost)){
animation.ResetToBeginning();
animation.Play();
GameController.Instance.EndTutorial();
if(UpgradeManager.Instance.isMax){
if(CheckMoney(costMax)){
// Buys the count from the last CountCostMax, which is paired with costMax from the same call.
BuyBoost(levelsAvailable);
GameController.Instance.SpendMoney(costMax);
}
}
else
if(UpgradeManager.Instance.isX10){
if(CheckMoney(cost10)){
BuyBoost(10);
GameController.Instance.SpendMoney(cost10);
}
}else{
BuyBoost(1);
GameController.Instance.SpendMoney(cost);
}

cost = CountCost();
if(group != UpgradeManager.Group.premium){
cost10 = CountCost10();
costMax = CountCostMax();
}
UpdateUI();
}
}
}
public void DisableBuyButton(){
btnBuy.isEnabled = false;
}
}
