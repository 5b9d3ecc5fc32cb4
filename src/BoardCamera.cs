/*
 * Moves and aims the board's side and reversed-top cameras from touch input and game state. Awake
 * must run first, because it fetches the sibling BoardInit, BoardMovePieces, BoardAnimations and
 * GUIChess components that every other method reads. MoveCamera pans the side camera with one
 * finger and CustomZoomCamera changes its field of view with two. Both write state that
 * ReposCamera later eases toward: the stored rest positions, and the pinch flag and pinch focus
 * point. ReposCamera blends the active camera between its rest pose, a pinch focus and a close-up
 * that follows a moving piece, then turns it to face the chosen target.
 */
using UnityEngine;


public class BoardCamera : MonoBehaviour
{
    private BoardInit BInit;
    private BoardMovePieces BMove;
    private BoardAnimations BAnim;

    /// <summary>
    /// Viewport rect in normalized screen units that covers the whole screen; ReposCamera restores
    /// it on the side camera when the camera returns to rest.
    /// </summary>
    private Rect ratioCamera;
    /// <summary>
    /// Viewport rect for the close-up: full width, starting 15% up the screen and 70% tall, leaving
    /// empty bands above and below.
    /// </summary>
    private Rect ratioCameraAtt;

    /// <summary>
    /// True while a two-finger pinch is in progress; it is set in CustomZoomCamera and cleared
    /// there once fewer than two touches remain.
    /// </summary>
    private bool pinchToZoom;
    /// <summary>
    /// Screen point chosen as the pinch focus; if neither touch hit a collider it keeps the value
    /// from an earlier pinch.
    /// </summary>
    private Vector2 destDragPich;

    /// <summary>
    /// World point under the pinch focus, toward which ReposCamera eases the look-at target during
    /// a pinch.
    /// </summary>
    private Vector3 pinchLookAt;

    private GUIChess guiChess;
    
    /// <summary>
    /// When true, MoveCamera ignores one-finger drags; pinch zoom is not affected.
    /// </summary>
    public bool dontDrag;

    private void Awake()
    {
        BInit = transform.GetComponent<BoardInit>();
        BMove = transform.GetComponent<BoardMovePieces>();
        BAnim = transform.GetComponent<BoardAnimations>();
        guiChess = transform.GetComponent<GUIChess>();
        ratioCamera = new Rect(0, 0, 1, 1);
        ratioCameraAtt = new Rect(0, .15f, 1, .70f);
    }

    /// <summary>
    /// Rotates the top and reversed-top cameras to look straight down, turned 180 degrees about the
    /// vertical axis when initialSelectedSide is -1. The reversed-top camera is also moved to a
    /// side-specific position.
    /// </summary>
    public void ReorientCamera()
    {
		Quaternion normalRotation = Quaternion.identity;
        if (BInit.initialSelectedSide == -1)
        {
			normalRotation.eulerAngles = new Vector3(90, 180, 0);
			BInit.cameraTopRev.position = new Vector3(2029, 1241, -2138);
        }
        else
        {
			normalRotation.eulerAngles = new Vector3(90, 0, 0);
			BInit.cameraTopRev.position = new Vector3(2055, 1241, -2138);
        }
		
		BInit.cameraTop.rotation = normalRotation;
		BInit.cameraTopRev.rotation = normalRotation;
    }
    
    public void MoveCamera()
    {
        if (!dontDrag)
        {
            if (BInit.tempCameraSide.camera.enabled)
            {
                if (!BInit.waitForAnimationMove && !BInit.animWalking)
                {
                    // Panning only reacts to exactly one touch, so it does not compete with the
                    // two-finger pinch handled by CustomZoomCamera.
                    int numTouches = Input.touchCount;
                    if (numTouches == 1)
                    {
                        if (Input.GetTouch(numTouches - 1).phase == TouchPhase.Moved)
                        {
                            if (BMove.draggedPieceByTouch == null)
                            {
                                Vector2 upperTouchMove = Input.GetTouch(numTouches - 1).deltaPosition;
                                // Only the direction of the finger's horizontal motion is used,
                                // because the normalized vector has length 1 (or 0 when
                                // deltaPosition.x is 0). The camera therefore slides at 60 units
                                // per second whatever the finger speed; at deltaTime 0.02 each
                                // step is 1.2 units, opposite to the swipe.
                                Vector3 moveCamera = BInit.tempCameraSide.transform.position + new Vector3(-upperTouchMove.x, 0, 0).normalized * Time.deltaTime * 60;
                                // A step is applied only if it keeps the camera within 60 units of
                                // its initial x. A step that would cross that limit is dropped
                                // whole, so the camera can stop just short of it.
                                if (Mathf.Abs(BInit.initialCameraSideX - moveCamera.x) < 60)
                                {
                                    BInit.tempCameraSide.transform.position = moveCamera;
                                    BMove.DropStupidPiece("return", true);
                                    // Saving the dragged position as the side's rest position
                                    // makes ReposCamera ease back to it rather than to the
                                    // original spot.
                                    if (BInit.initialSelectedSide == 1)
                                    {
                                        BInit.origCameraWhite = moveCamera;
                                    }
                                    else
                                    {
                                        BInit.origCameraBlack = moveCamera;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
    }
    
    /// <summary>
    /// The pinch works only while the side camera is enabled and no move animation is pending. The
    /// flag reset at the end runs whatever the camera state is.
    /// </summary>
    public void CustomZoomCamera()
    {
        if (BInit.tempCameraSide.camera.enabled)
        {
            if (Input.touchCount == 2)
            {
                if (BInit.waitForAnimationMove == false)
                {
                    //check zoom
                    if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
                    {
                        // Store both touches.
                        Touch touchZero = Input.GetTouch(0);
                        Touch touchOne = Input.GetTouch(1);
                        // Find the position in the previous frame of each touch.
                        Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                        Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
                        // Find the magnitude of the vector (the distance) between the touches in each frame.
                        float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                        float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
                        // Find the difference in the distances between each frame.
                        float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
                        // ... change the field of view based on the change in distance between the touches,
                        // keeping it between 10 and 80.
                        BInit.tempCameraSide.camera.fieldOfView += deltaMagnitudeDiff * 0.3f;
                        // Example: touches 200 pixels apart last frame and 180 now give a
                        // difference of 20, so the field of view widens by 6 degrees (zoom out);
                        // spreading the fingers narrows it.
                        BInit.tempCameraSide.camera.fieldOfView = Mathf.Clamp(BInit.tempCameraSide.camera.fieldOfView, 10, 80);
                        // The focus is chosen only on the first moved frame of a pinch. If both
                        // touches hit a collider it is their midpoint; if only one hits, it is
                        // that touch's position.
                        if (!pinchToZoom)
                        {
                            //Reset the variable focus
                            RaycastHit hit;
                            if (Physics.Raycast(BInit.tempCameraSide.camera.ScreenPointToRay(touchZero.position), out hit, 1000))
                            {
                                if (Physics.Raycast(BInit.tempCameraSide.camera.ScreenPointToRay(touchOne.position), out hit, 1000))
                                {
                                    destDragPich = new Vector2((touchZero.position.x + touchOne.position.x) * 0.5f, (touchZero.position.y + touchOne.position.y) * 0.5f);
                                }
                                else
                                {
                                    destDragPich = touchZero.position;
                                }
                            }
                            else if (!Physics.Raycast(BInit.tempCameraSide.camera.ScreenPointToRay(touchZero.position), out hit, 1000))
                            {
                                if (Physics.Raycast(BInit.tempCameraSide.camera.ScreenPointToRay(touchOne.position), out hit, 1000))
                                {
                                    destDragPich = touchOne.position;
                                }
                            }
                            
                            // The chosen screen point is cast into the scene once more, and only a
                            // hit updates pinchLookAt.
                            if (Physics.Raycast(BInit.tempCameraSide.camera.ScreenPointToRay(destDragPich), out hit, 1000))
                            {
                                pinchLookAt = hit.point;
                            }
                        }
                        pinchToZoom = true;
                        BMove.DropStupidPiece("return", true);
                    }
                }
            }
        }
        // This check sits outside the enabled and animation checks so the pinch ends as soon as a
        // finger lifts, and the next pinch picks a fresh focus.
        if (Input.touchCount < 2)
        {
            pinchToZoom = false;
        }
    }
    
    private void TargetShake()
    {
        
    }
    
    /// <summary>
    /// Picks the side's look-at transform, its rest target and its rest position, then eases the
    /// active camera with Lerp factors of deltaTime or 2*deltaTime. At 0.02 seconds per frame, that
    /// covers 2% or 4% of the remaining gap each frame.
    /// </summary>
    public void ReposCamera()
    {
        Transform lookAtTarget;
        Vector3 lookAtCam;
        Vector3 lookAtPos;
        if (BInit.initialSelectedSide == 1)
        {
            lookAtTarget = BInit.whiteLookAt;
            //changes if camera have attack settings
            lookAtCam = BInit.whiteLookAtV3;
            lookAtPos = BInit.origCameraWhite;
        }
        else
        {
            lookAtTarget = BInit.blackLookAt;
            //changes if camera have attack settings
            lookAtCam = BInit.blackLookAtV3;
            lookAtPos = BInit.origCameraBlack;
        }

        GameObject activeCamera;

        //register the current camera on rescaling options
        if (BInit.tempCameraSide.camera.enabled)
        {
            // The side camera is driven when it is enabled; otherwise the reversed-top camera is.
            activeCamera = BInit.tempCameraSide;
        }
        else
        {
            activeCamera = BInit.tempCameraTopRev;
        }
        

        //drag pinch
        if (pinchToZoom)
        {
            // During a pinch, the look-at target drifts toward the point under the pinch focus.
            // Because the rest branch below is skipped, the zoom set by the pinch is not pulled
            // back to zoomMin.
            lookAtTarget.position = Vector3.Lerp(lookAtTarget.position, pinchLookAt, Time.deltaTime * 2);
        }

        //Camera attack settings
        if (BInit.waitForAnimationMove && BInit.movingObject.transform.FindChild("Position") != null)
        {
            // While a move animation runs on an object with a child named Position, the camera
            // tracks that object instead of its rest target.
            lookAtTarget.position = Vector3.Lerp(lookAtTarget.position, BInit.movingObject.transform.position, Time.deltaTime);
            if (BAnim.pippoKill)
            {
                activeCamera.transform.position = Vector3.Lerp(activeCamera.transform.position, BInit.posCameraKill, 2 * Time.deltaTime);
                // Both branches blend from the eased camera's own field of view.
                activeCamera.camera.fieldOfView = Mathf.Lerp(activeCamera.camera.fieldOfView, BInit.zoomMaxAtt, 2 * Time.deltaTime);
                // On a capture close-up, the top camera and the chess GUI are switched off once,
                // and the side camera's viewport shrinks to the band.
                if (BInit.tempCameraSide.camera.enabled && BInit.tempCameraTop.camera.enabled)
                {
                    BInit.tempCameraTop.camera.enabled = false;
                    guiChess.enabled = false;
                    BInit.tempCameraSide.camera.rect = ratioCameraAtt;
                }
            }
            else
            {
                // Without a capture, only the zoom eases to zoomMax; the camera position is left
                // where it is.
                activeCamera.camera.fieldOfView = Mathf.Lerp(activeCamera.camera.fieldOfView, BInit.zoomMax, 2 * Time.deltaTime);
            }
        }
        else if (!pinchToZoom)
        {
            // Back at rest, the target, zoom and position all ease toward their stored values.
            lookAtTarget.position = Vector3.Lerp(lookAtTarget.position, lookAtCam, Time.deltaTime);
            activeCamera.camera.fieldOfView = Mathf.Lerp(activeCamera.camera.fieldOfView, BInit.zoomMin, 2 * Time.deltaTime);
            //change back position of a camera on rotate
            if (BInit.tempCameraSide.camera.enabled)
            {
                activeCamera.transform.position = Vector3.Lerp(activeCamera.transform.position, lookAtPos, Time.deltaTime);
                // This undoes the capture close-up by turning the top camera and GUI back on and
                // restoring the full-screen viewport.
                if (!BInit.tempCameraTop.camera.enabled)
                {
                    BInit.tempCameraTop.camera.enabled = true;
                    guiChess.enabled = true;
                    BInit.tempCameraSide.camera.rect = ratioCamera;
                }
            }
            else
            {
                // The reversed-top camera eases back to its own stored position, which MoveCamera
                // never changes.
                activeCamera.transform.position = Vector3.Lerp(activeCamera.transform.position, BInit.origCameraRev, Time.deltaTime);
            }
        }
        // Aiming happens last, so the camera faces the target position already eased in this call.
        activeCamera.transform.LookAt(lookAtTarget.position);
    }
}
