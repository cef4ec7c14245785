/*
 * Moves a picked object to follow a finger drag while its PlayMaker state is active, using
 * EasyTouch drag callbacks. OnEnter resolves a fixed target when the drag is restricted to one
 * object, then subscribes either the one-finger or the two-finger set of handlers; OnExit removes
 * all six. Drag start makes the rigidbody kinematic and records the offset between the touch point
 * and the object in deltaPosition. Each drag step projects the touch again and applies that
 * offset. Drag end gives the body back to physics, stores the object and its position, and sends
 * the end event.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Drag Actions. Object Requires a rigidbody component on it. DONOT keep an object in the draggable layer without a rigidbody")]
    [ActionCategory(ActionCategory.GUIInteraction)]
    public class EasyTouchDrag : FsmStateAction
    {
        public enum Gestures
        {
            OnDragStart,
            OnDrag,
            OnDragEnd
        }

        public enum Fingers
        {
            SingleFinger,
            DoubleFinger
        }

        [Tooltip("Number of Fingers touching the display simultaneously")]
        public Fingers finger;

        public FsmOwnerDefault gameObject;

        [Tooltip("Select the event to trigger based on the action. Leave blank with EveryFrame to maintain state")]
        public FsmEvent sendEventOnDragEnd;

        /// <summary>
        /// Target resolved from the owner-default setting in OnEnter. It is read only when
        /// specifyDraggableObject is true, and the handlers then ignore any gesture whose picked
        /// object differs from it.
        /// </summary>
        private GameObject gameO;

        [Tooltip("Stores the new transform position of the object dragged as a Vector3")]
        public FsmVector3 NewPosition;

        Vector3 distance;
        /// <summary>
        /// Offset captured at drag start and reused by every drag step of the same gesture, so the
        /// object keeps the spot where it was grabbed instead of jumping its pivot to the finger.
        /// The sign convention depends on the branch that stored it, and the matching drag branch
        /// adds or subtracts it to suit.
        /// </summary>
        Vector3 deltaPosition;
        /// <summary>
        /// Gates the drag steps, which return early while it is false. Drag start and
        /// OnCollisionEnter set it and OnCollisionExit clears it. Neither Reset nor OnExit changes
        /// it.
        /// </summary>
        bool isCollision;

        [Tooltip("Stores the last dragged gameObject in a variable")]
        public FsmGameObject storeDraggedObjectAs;

        [Tooltip("Allows to restrict drag to a specific object only")]
        public bool specifyDraggableObject;

        [Tooltip("Incase the drag is working in the opposite direction, you will need to reverse the axis")]
        public bool reverseAxis;

        /// <summary>
        /// Clears the inspector references and reverseAxis. finger and specifyDraggableObject keep
        /// their values.
        /// </summary>
        public override void Reset()
        {
            gameObject = null;
            gameO = null;
            sendEventOnDragEnd = null;
            NewPosition = null;
            storeDraggedObjectAs = null;
            reverseAxis = false;
        }

        public override void OnEnter()
        {
            // The target is resolved once per entry, so it stays fixed for the life of the state.
            // Without the flag, gameO is left as it was and the handlers use each gesture's picked
            // object.
            if (specifyDraggableObject)
            {
                gameO = Fsm.GetOwnerDefaultTarget(gameObject);
            }
            subscribeEvent();
        }
        public override void OnExit()
        {
            // Once the handlers are removed, a drag that is still in progress is never ended here,
            // so its object keeps the kinematic setting made at drag start.
            unsubscribeEvent();
        }


        /// <summary>
        /// Only the handler set that matches finger is attached, so two-finger drags never reach a
        /// single-finger action and the reverse. Each call adds another subscription, so OnEnter
        /// and OnExit must stay paired.
        /// </summary>
        void subscribeEvent()
        {
            switch (finger)
            {
                case Fingers.SingleFinger:
                    EasyTouch.On_DragStart += On_DragStart;
                    EasyTouch.On_Drag += On_Drag;
                    EasyTouch.On_DragEnd += On_DragEnd;
                    break;
                case Fingers.DoubleFinger:
                    EasyTouch.On_DragStart2Fingers += On_DragStart2Fingers;
                    EasyTouch.On_Drag2Fingers += On_Drag2Fingers;
                    EasyTouch.On_DragEnd2Fingers += On_DragEnd2Fingers;
                    break;

            }

        }

        /// <summary>
        /// Ends a two-finger drag. The variables are written before Fsm.Event so that the state
        /// entered through the event already sees the stored object and its final position. In
        /// restricted mode, gestures on other objects are skipped entirely, including the event.
        /// </summary>
        void On_DragEnd2Fingers(Gesture gesture)
        {
            if (specifyDraggableObject)
            {
                if (gesture.pickedObject == gameO)
                {
                    gameO.GetComponent<Rigidbody>().isKinematic = false;
                    storeDraggedObjectAs.Value = gesture.pickedObject;
                    NewPosition.Value = gameO.transform.position;
                    Fsm.Event(sendEventOnDragEnd);
                }
            }
            else
            {
                // In unrestricted mode the action works on whatever the gesture picked, and that
                // object needs a Rigidbody for this line to succeed.
                gesture.pickedObject.GetComponent<Rigidbody>().isKinematic = false;
                storeDraggedObjectAs.Value = gesture.pickedObject;
                NewPosition.Value = gesture.pickedObject.transform.position;
                Fsm.Event(sendEventOnDragEnd);
            }
        }

        /// <summary>
        /// Handles one two-finger drag step. It projects the touch into world space and applies the
        /// offset stored by On_DragStart2Fingers.
        /// </summary>
        void On_Drag2Fingers(Gesture gesture)
        {
            if (!isCollision) return;

            if (specifyDraggableObject)
            {
                if (gesture.pickedObject == gameO)
                {
                    if (reverseAxis == true)
                    {
                        // The depth passed is object z minus camera z, so the touch is converted
                        // at the object's distance from the first camera. A camera at z -10 and an
                        // object at z 5 give 15.
                        Vector3 position = gesture.GetTouchToWorldPoint(gameO.transform.position.z - EasyTouch.GetCamera(0).transform.position.z);
                        // With reverseAxis the offset was stored as object minus touch, so it is
                        // added here. A touch point of (3.5,1,5) plus a stored (-0.5,-1,0) gives
                        // (3,0,5).
                        gameO.transform.position = position + deltaPosition;
                    }
                    else
                    {
                        Vector3 position = gesture.GetTouchToWorldPoint(gameO.transform.position.z - EasyTouch.GetCamera(0).transform.position.z);
                        // The offset was stored as touch minus object, so it is subtracted.
                        gameO.transform.position = position - deltaPosition;
                    }
                }
            }
            else
            {
                if (reverseAxis == true)
                {
                    Vector3 position = gesture.GetTouchToWorldPoint(gesture.pickedObject.transform.position.z - EasyTouch.GetCamera(0).transform.position.z);
                    gesture.pickedObject.transform.position = position + deltaPosition;
                }
                else
                {
                    Vector3 position = gesture.GetTouchToWorldPoint(gesture.pickedObject.transform.position.z - EasyTouch.GetCamera(0).transform.position.z);
                    gesture.pickedObject.transform.position = position - deltaPosition;
                }
            }
        }

        /// <summary>
        /// Sets isCollision before any filtering, so later drag steps are allowed even when the
        /// picked object is rejected. It then freezes physics on the target and records the grab
        /// offset.
        /// </summary>
        void On_DragStart2Fingers(Gesture gesture)
        {
            isCollision = true;

            if (specifyDraggableObject)
            {
                if (gesture.pickedObject == gameO)
                {
                    if (reverseAxis == true)
                    {
                        // The body is made kinematic so that physics does not work against the
                        // transform writes made by each drag step.
                        gameO.GetComponent<Rigidbody>().isKinematic = true;
                        Vector3 position = gesture.GetTouchToWorldPoint(gameO.transform.position.z - EasyTouch.GetCamera(0).transform.position.z);
                        deltaPosition = gameO.transform.position - position;
                    }
                    else
                    {
                        gameO.GetComponent<Rigidbody>().isKinematic = true;
                        Vector3 position = gesture.GetTouchToWorldPoint(gameO.transform.position.z - EasyTouch.GetCamera(0).transform.position.z);
                        // For example, an object at (2,0,5) and a touch projected to (2.5,1,5)
                        // give (0.5,1,0). A later touch projected to (3.5,1,5), minus this offset,
                        // places the object at (3,0,5).
                        deltaPosition = position - gameO.transform.position;
                    }
                }
            }
            else
            {
                if (reverseAxis == true)
                {
                    gesture.pickedObject.GetComponent<Rigidbody>().isKinematic = true;
                    Vector3 position = gesture.GetTouchToWorldPoint(gesture.pickedObject.transform.position.z - EasyTouch.GetCamera(0).transform.position.z);
                    deltaPosition = gesture.pickedObject.transform.position - position;
                }
                else
                {
                    gesture.pickedObject.GetComponent<Rigidbody>().isKinematic = true;
                    Vector3 position = gesture.GetTouchToWorldPoint(gesture.pickedObject.transform.position.z - EasyTouch.GetCamera(0).transform.position.z);
                    deltaPosition = position - gesture.pickedObject.transform.position;
                }
            }
        }

        /// <summary>
        /// Single-finger counterpart of On_DragEnd2Fingers, with the same write-then-event order
        /// and the same filtering.
        /// </summary>
        void On_DragEnd(Gesture gesture)
        {
            if (specifyDraggableObject)
            {
                if (gesture.pickedObject == gameO)
                {
                    gameO.GetComponent<Rigidbody>().isKinematic = false;
                    storeDraggedObjectAs.Value = gesture.pickedObject;
                    NewPosition.Value = gameO.transform.position;
                    Fsm.Event(sendEventOnDragEnd);
                }
            }
            else
            {
                gesture.pickedObject.GetComponent<Rigidbody>().isKinematic = false;
                storeDraggedObjectAs.Value = gesture.pickedObject;
                NewPosition.Value = gesture.pickedObject.transform.position;
                Fsm.Event(sendEventOnDragEnd);
            }

        }

        /// <summary>
        /// Single-finger counterpart of On_Drag2Fingers. Here reverseAxis flips the sign of the
        /// depth argument rather than the offset, and both branches subtract deltaPosition.
        /// </summary>
        void On_Drag(Gesture gesture)
        {
            if (!isCollision) return;

            if (specifyDraggableObject)
            {
                if (gesture.pickedObject == gameO)
                {
                    if (reverseAxis == true)
                    {
                        // Depth is camera z minus object z, the negation of the normal branch: a
                        // camera at -10 and an object at 5 give -15 instead of 15. On_DragStart
                        // uses the same negated depth, so the stored offset matches this
                        // projection.
                        Vector3 position = gesture.GetTouchToWorldPoint(EasyTouch.GetCamera(0).transform.position.z - gameO.transform.position.z);
                        gameO.transform.position = position - deltaPosition;
                    }
                    else
                    {
                        Vector3 position = gesture.GetTouchToWorldPoint(gameO.transform.position.z - EasyTouch.GetCamera(0).transform.position.z);
                        gameO.transform.position = position - deltaPosition;
                    }
                }
            }
            else
            {
                if (reverseAxis == true)
                {
                    Vector3 position = gesture.GetTouchToWorldPoint(EasyTouch.GetCamera(0).transform.position.z - gesture.pickedObject.transform.position.z);
                    gesture.pickedObject.transform.position = position - deltaPosition;
                }
                else
                {
                    Vector3 position = gesture.GetTouchToWorldPoint(gesture.pickedObject.transform.position.z - EasyTouch.GetCamera(0).transform.position.z);
                    gesture.pickedObject.transform.position = position - deltaPosition;
                }
            }
        }

        /// <summary>
        /// Records the grab offset as touch minus object for both axis settings. It uses the same
        /// depth sign that On_Drag will use, and makes the body kinematic.
        /// </summary>
        void On_DragStart(Gesture gesture)
        {
            isCollision = true;

            if (specifyDraggableObject)
            {
                if (gesture.pickedObject == gameO)
                {
                    if (reverseAxis == true)
                    {
                        gameO.GetComponent<Rigidbody>().isKinematic = true;
                        Vector3 position = gesture.GetTouchToWorldPoint(EasyTouch.GetCamera(0).transform.position.z - gameO.transform.position.z);
                        deltaPosition = position - gameO.transform.position;
                    }
                    else
                    {
                        gameO.GetComponent<Rigidbody>().isKinematic = true;
                        Vector3 position = gesture.GetTouchToWorldPoint(gameO.transform.position.z - EasyTouch.GetCamera(0).transform.position.z);
                        deltaPosition = position - gameO.transform.position;
                    }
                }
            }
            else
            {
                if (reverseAxis == true)
                {
                    gesture.pickedObject.GetComponent<Rigidbody>().isKinematic = true;
                    Vector3 position = gesture.GetTouchToWorldPoint(EasyTouch.GetCamera(0).transform.position.z - gesture.pickedObject.transform.position.z);
                    deltaPosition = position - gesture.pickedObject.transform.position;
                }
                else
                {
                    gesture.pickedObject.GetComponent<Rigidbody>().isKinematic = true;
                    Vector3 position = gesture.GetTouchToWorldPoint(gesture.pickedObject.transform.position.z - EasyTouch.GetCamera(0).transform.position.z);
                    deltaPosition = position - gesture.pickedObject.transform.position;
                }
            }
        }

        /// <summary>
        /// These two methods only write isCollision, which On_Drag and On_Drag2Fingers read before
        /// moving anything.
        /// </summary>
        void OnCollisionEnter(Collision collision)
        {
            isCollision = true;
        }

        void OnCollisionExit(Collision collision)
        {
            isCollision = false;
        }

        /// <summary>
        /// Removes all six handlers whatever finger is set to. Removing a delegate that was never
        /// added leaves the event unchanged, so this works for either mode.
        /// </summary>
        void unsubscribeEvent()
        {
            EasyTouch.On_DragStart -= On_DragStart;
            EasyTouch.On_Drag -= On_Drag;
            EasyTouch.On_DragEnd -= On_DragEnd;
            EasyTouch.On_DragStart2Fingers -= On_DragStart2Fingers;
            EasyTouch.On_Drag2Fingers -= On_Drag2Fingers;
            EasyTouch.On_DragEnd2Fingers -= On_DragEnd2Fingers;
        }
    }

}
