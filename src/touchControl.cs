/*
 * Lets one touch in the middle band of the screen, between 32% and 68% of its width, swing the
 * object this script sits on. Vertical drags pitch it and horizontal drags yaw it, one degree per
 * Moved frame in the drag's direction. Passing either threshold disables RCCCarCamera and parents
 * the main camera under the player car's Anchor child. Roll is zeroed every frame.
 */
using UnityEngine;
using UnityEngine.UI;
public class touchControl : MonoBehaviour {

	public float minSwipeDistY;
	public float minSwipeDistX;
	private Vector2 startPos;
	public GameObject mainCamera;
	public bool touchUI=true;

	void Update() {
		transform.localEulerAngles=new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,0);
		if (Input.touchCount > 0){
			Touch touch = Input.touches[0];
			if (touch.position.x > Screen.width * 0.32f) {
				if (touch.position.x < Screen.width * 0.68f) {
					switch (touch.phase) {
					case TouchPhase.Began:
						startPos = touch.position;
						break;
					case TouchPhase.Moved:
						// Distance is measured from where the touch began, not from the last
						// frame. Once a drag passes the threshold, every later Moved frame keeps
						// rotating.
						float swipeDistVertical = (new Vector3 (0, touch.position.y, 0) - new Vector3 (0, startPos.y, 0)).magnitude;
						if (swipeDistVertical > minSwipeDistY) {
							foreach(Transform child in mainCamera.GetComponent<RCCCarCamera>().playerCar.transform){
								if(child.name==("Anchor")){
									mainCamera.GetComponent<RCCCarCamera>().enabled=false;
									mainCamera.transform.parent=child.transform;
								}
							}
							
							float swipeValue = Mathf.Sign (touch.position.y - startPos.y);
							if (swipeValue > 0) {
								transform.Rotate (-swipeValue, 0, 0);
								// localEulerAngles.x stays in 0–360, so pitch is allowed from 335
								// up through 0 to 20. An upward step that lands in the gap, say
								// 335−1=334, snaps back to 335. A downward step from 20 to 21
								// snaps back to 20 on the branch below.
								if (transform.localEulerAngles.x < 335) {
									if (transform.localEulerAngles.x > 20) {
										transform.localEulerAngles = new Vector3 (335, transform.localEulerAngles.y, 0);
									}
								}
							} else if (swipeValue < 0) {
								transform.Rotate (-swipeValue, 0, 0);
								if (transform.localEulerAngles.x > 20) {
									if (transform.localEulerAngles.x <= 21) {
										transform.localEulerAngles = new Vector3 (20, transform.localEulerAngles.y, 0);
									}
								}
							}
						}
						float swipeDistHorizontal = (new Vector3 (touch.position.x, 0, 0) - new Vector3 (startPos.x, 0, 0)).magnitude;
						if (swipeDistHorizontal > minSwipeDistX) {
						foreach(Transform child in mainCamera.GetComponent<RCCCarCamera>().playerCar.transform){
							if(child.name==("Anchor")){
								mainCamera.GetComponent<RCCCarCamera>().enabled=false;
								mainCamera.transform.parent=child.transform;
							}
						}
							float swipeValue = Mathf.Sign (touch.position.x - startPos.x);
							if (swipeValue > 0) {
								transform.Rotate (0, swipeValue, 0);
							} else if (swipeValue < 0) {
								transform.Rotate (0, swipeValue, 0);
							}
						}

						break;
					}
				}
			}
		}
	}
}
