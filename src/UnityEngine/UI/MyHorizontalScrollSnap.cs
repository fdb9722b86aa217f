/*
 * Snaps a horizontal ScrollRect to whole pages, driven each frame by the game manager's status,
 * after MyStart has fetched the ScrollRect and counted the pages. At PreloadingEnd the pages are
 * spread one viewport width apart, and the content position for each page is recorded. During
 * Intro, a release on a MyBallChoice object, or on a child of one, scrolls to that ball's page. A
 * drag that ends slowly settles on the nearest recorded page.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace UnityEngine.UI {
	[RequireComponent(typeof(UnityEngine.UI.ScrollRect))]
	[AddComponentMenu("Layout/Extensions/Horizontal Scroll Snap")]
	public class MyHorizontalScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler {
		public int myNumberOfScreens = 1;
		private MyGameManager myGameManager;
		public List<Vector3> myPositions;
		public ScrollRect myScrollRect;
		public Vector3 myTarget;
		public bool myShouldScrollToTarget = false;
		public bool myDragInProgress = false;
		public bool myDragNotEnded = false;
		public bool myDragEndedMoveToClosest = false;

		public Transform myContent;
		public float myDistance;
		public float myVelocity;

		public void MyStart () {
			myScrollRect = gameObject.GetComponent<ScrollRect>();
			myScrollRect.onValueChanged.AddListener((Vector2 position) =>{
				OnValueChanged();
			});

			myNumberOfScreens = myContent.childCount;
		}

		void Awake () {
			myGameManager = MyGameManager.Instance;
		}

		void MyPreloadStart() {
			float width = 0;

			float numberOfScreens = myContent.transform.childCount;
			float dx = width*(numberOfScreens-1);
			float startPosition = (numberOfScreens*-1)/2+0.5f;
			startPosition *= width;

			myContent.GetComponent<RectTransform>().offsetMax = new Vector2(dx, 0);

			for (int i = 0; i < myContent.transform.childCount; i++) {
				RectTransform child = myContent.transform.GetChild(i).gameObject.GetComponent<RectTransform>();
				child.transform.localPosition = new Vector2 (startPosition+i*width, 0);
			}
		}

		void MyPreloadEnd() {
			DistributePages();
			myShouldScrollToTarget = false;

			myPositions = new List<Vector3>();
			for (int i = 0; i < myNumberOfScreens; i++) {
				
				// Setting the normalised position makes the ScrollRect move the content, which is
				// then read back; with 4 pages the samples fall at 0, 1/3, 2/3 and 1, so indices
				// follow child order.
				myScrollRect.horizontalNormalizedPosition = (float)i/(float)(myNumberOfScreens-1);
				myPositions.Add(myContent.localPosition);
			}
			float startWithScreen = 0;
			myScrollRect.horizontalNormalizedPosition = startWithScreen/(myNumberOfScreens-1);
		}

		void MyGetTouchedObject() {
			bool myHasTouch = false;
			Vector3 myPosition = Vector3.zero;
			if (Input.touchCount > 0) {
				Touch touch = Input.GetTouch(Input.touchCount-1);
				if (touch.phase == TouchPhase.Ended) {
					myHasTouch = true;
					myPosition = touch.position;
				}
			}
			if (Input.GetMouseButtonUp(0)) {
				myHasTouch = true;
				myPosition = Input.mousePosition;
			}
			if (myHasTouch) {
				PointerEventData pointer = new PointerEventData(EventSystem.current);
				pointer.position = myPosition;
				List<RaycastResult> raycastResults = new List<RaycastResult>();
				EventSystem.current.RaycastAll(pointer, raycastResults);

				if(raycastResults.Count > 0){
					GameObject touchedPart = raycastResults[0].gameObject;
					if (touchedPart != null) {
						Transform tempTransform = touchedPart.transform;
						MyBallChoice ballChoice = touchedPart.GetComponent<MyBallChoice>();
						if (ballChoice != null) {
							MyScrollTo(ballChoice.myBallNum);
						} else {
							// Climbs the ancestors until one has MyBallChoice, so touching a child
							// element of a choice still selects it.
							while (tempTransform.parent != null) {
								if (tempTransform.parent.GetComponent<MyBallChoice>()) {
									ballChoice = tempTransform.parent.GetComponent<MyBallChoice>();
									if (ballChoice != null) {
										MyScrollTo(ballChoice.myBallNum);
										break;
									}
								}
								tempTransform = tempTransform.parent.transform;
							}
						}
					}
				}
			}
		}

		void Update() {
			if (myGameManager.myGameStatus == MyGameManager.MyGameStatus.Preloading) {
				MyPreloadStart();
			}
			if (myGameManager.myGameStatus == MyGameManager.MyGameStatus.PreloadingEnd) {
				MyPreloadEnd();
			}
			if (myGameManager.myGameStatus == MyGameManager.MyGameStatus.Intro) {
				// Cached here for MyScrollTo and OnValueChanged to gate snapping.
				myVelocity = Mathf.Abs(myScrollRect.velocity.x);
				MyGetTouchedObject();
				if (myShouldScrollToTarget) {
					myDistance = Vector3.Distance(myContent.localPosition, myTarget);
					// Within half a unit the snap stops and all drag flags clear; otherwise the
					// content closes 7.5*deltaTime of the gap each frame, about 12.5% at 60 fps.
					if (myDistance < 0.5f) {
						myDragEndedMoveToClosest = false;
						myShouldScrollToTarget = false;
						myDragNotEnded = false;
					} else {
						myContent.localPosition = Vector3.Lerp(myContent.localPosition, myTarget, 7.5f*Time.deltaTime);
					}
				}
			}
		}

		private void DistributePages() {
			float width = gameObject.GetComponent<RectTransform>().rect.width;
			float numberOfScreens = myContent.transform.childCount;
			float dx = width*(numberOfScreens-1);
			// Centres the row: with 3 pages the start is (-3/2 + 0.5)*width = -width, so the pages
			// sit at -width, 0 and +width.
			float startPosition = (numberOfScreens*-1)/2+0.5f;
			startPosition *= width;

			myContent.GetComponent<RectTransform>().offsetMax = new Vector2(dx, 0);

			for (int i = 0; i < myContent.transform.childCount; i++) {
				RectTransform child = myContent.transform.GetChild(i).gameObject.GetComponent<RectTransform>();
				child.transform.localPosition = new Vector2 (startPosition+i*width, 0);
			}
		}

		public void MyScrollTo(int scrollTarget) {
			// && binds before ||, so a scroll starts when no drag or snap is pending, or whenever
			// the cached speed is exactly zero; the ball number is used as a page index.
			if (!myDragNotEnded && !myDragInProgress && !myDragEndedMoveToClosest || myVelocity == 0f) {
				myDragEndedMoveToClosest = true;
				myShouldScrollToTarget = true;
				myTarget = myPositions[scrollTarget];
			}
		}

		/// <summary>
		/// Cancels any snap in progress, so the Lerp doesn't fight the user's drag.
		/// </summary>
		public void OnBeginDrag(PointerEventData eventData) {
			myDragNotEnded = true;
			myDragInProgress = true;
			myDragEndedMoveToClosest = false;
			myShouldScrollToTarget = false;
		}

		/// <summary>
		/// Tries a snap on release; if the content is still too fast, later onValueChanged calls
		/// retry as it slows.
		/// </summary>
		public void OnEndDrag(PointerEventData eventData) {
			myDragInProgress = false;
			OnValueChanged();
		}
		
		public void OnValueChanged() {
			// Only x distance is compared. The flag set here blocks repeated searches until the
			// snap finishes or a new drag begins.
			if (!myDragInProgress && !myDragEndedMoveToClosest && myVelocity < 10f) {
				myDragEndedMoveToClosest = true;
				myShouldScrollToTarget = true;
				float distance = Mathf.Infinity;
				foreach (Vector3 position in myPositions) {
					float currentDistance = Mathf.Abs(myContent.localPosition.x-position.x);
					if (currentDistance < distance) {
						distance = currentDistance;
						myTarget = position;
					}
				}
			}
		}

		public void OnDrag(PointerEventData eventData) {
		}
	}
}
