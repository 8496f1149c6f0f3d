/*
 * Bobs a pet up and down in local space while it is shown, one unit per frame, between turning
 * heights that are chosen at random. Movement stops while the time scale is 0.5 or lower. While
 * the pet is hidden, each frame checks whether its linked upgrade has reached level 1 and shows it
 * then.
 */
using UnityEngine;

public class PetFlying : MonoBehaviour {

	bool isUp;
	float upPos;
	float downPos;
	[SerializeField]
	GameObject myPet;
	[SerializeField]
	Upgrade myUpgrade;
	Vector3 petFloating = Vector3.zero;
	// Use this for initialization
	void Start () {
		isUp = true;
		upPos = 100;
		downPos = -100;
		// Initial visibility comes from the saved level for this upgrade type, so a pet bought in
		// an earlier session shows at once.
		myPet.SetActive(PlayerPrefs.GetInt("Level" + myUpgrade.type, 0) > 0);
		// Only x and z are copied from the start position. y starts at zero, so the first active
		// frame moves the object to height 0 ±1.
		petFloating.x = transform.localPosition.x;
		petFloating.z = transform.localPosition.z;
	}
	
	// Update is called once per frame
	void Update () {
		if (myPet.activeSelf) {
			if (transform.localPosition.y >= upPos) {
				isUp = false;
				// Each turn picks a new limit, so the top varies from 50 to 100 and the bottom
				// from -200 to -50. The first limits are 100 and -100.
				upPos = Random.Range(50f, 100f);
			}
			
			if (transform.localPosition.y <= downPos) {
				isUp = true;
				downPos = Random.Range(-200f, -50f);
			}
			
			if (Time.timeScale > 0.5f) {
				if (isUp) {
					petFloating.y += 1;
				} else {
					petFloating.y -= 1;
				}
			}
			
			transform.localPosition = petFloating;
		} else {
			myPet.SetActive(myUpgrade.level > 0);
		}
	}
}
