/*
 * Bridges EasyTouch long-tap gestures into a PlayMaker state machine. On entering the state, the
 * action resolves the target object and attaches one handler, chosen by finger count and gesture
 * phase; on exit it detaches them. Each handler does one of two things. It either filters the
 * gesture to the resolved target, or, in untargeted mode, stores whatever object was picked. It
 * then fires the configured event. The resolved object in go is the only state shared between
 * entry and the handlers.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Allows the user to assign an action based on long tap actions.")]
    [ActionCategory(ActionCategory.GUIInteraction)]
    public class EasyTouchLongTap : FsmStateAction
    {
        /// <summary>
        /// Selects which phase of the long tap is listened for; together with Fingers it picks one
        /// of six EasyTouch events in subscribeEvent.
        /// </summary>
        public enum Gestures
        {
            OnLongTapStart,
            OnLongTap,
            OnLongTapEnd
        }

        public enum Fingers
        {
            SingleFinger,
            DoubleFinger
        }
        [Tooltip("Number of Fingers touching the display simultaneously")]
        public Fingers finger;

        [Tooltip("Type of touch gesture")]
        public Gestures gestures;
        
        [Tooltip("A specific game object on which to apply the action. Auto select pickable layers needs to be enabled and the object has to be on that layer ")]
        public FsmOwnerDefault targetGameObject;
        
        [Tooltip("A generalized touch method which returns the object touched. Auto select pickable layers needs to be enabled and the object has to be on that layer")]
        public FsmGameObject StoreTouchedObjectAs;
        
        [Tooltip("Select the event to trigger based on the action. Leave blank with EveryFrame to maintain state")]
        public FsmEvent sendEvent;

        /// <summary>
        /// Resolved once in OnEnter from targetGameObject and compared against by every handler, so
        /// a change of the owner target during the state is not seen until the state is entered
        /// again.
        /// </summary>
        private GameObject go;

        /// <summary>
        /// When true, events fire only for gestures whose picked object is go, and nothing is
        /// stored; when false, every gesture of the chosen kind writes the picked object to
        /// StoreTouchedObjectAs and fires the event.
        /// </summary>
        [Tooltip("Check to trigger the action from a specific gameobject")]
        public bool specificTargetGameObject;

        /// <summary>
        /// Clears only the three Fsm references; finger, gestures and specificTargetGameObject keep
        /// their current values.
        /// </summary>
        public override void Reset()
        {
            targetGameObject = null; // select the gameobjects to which this action needs to be attached to
            StoreTouchedObjectAs = null; // an easytouch method to store the touched object as a variable in a gameobject
            sendEvent = null;
        }

        public override void OnEnter()
        {
            // Resolved before subscribing, so the handlers never compare against go left over from
            // an earlier entry of the state.
            go = Fsm.GetOwnerDefaultTarget(targetGameObject);
            subscribeEvent();
        }

        public override void OnExit()
        {
            // Detaching on exit keeps a gesture that arrives after the state is left from sending
            // sendEvent.
            unsubscribeEvent();
        }

        /// <summary>
        /// The nested switch maps the pair (finger, gestures) to one event; e.g. DoubleFinger with
        /// OnLongTapEnd attaches HandleOn_LongTapEnd2Fingers to On_LongTapEnd2Fingers.
        /// </summary>
        void subscribeEvent()
        {
            switch (finger)
            {
                case Fingers.SingleFinger:
                    switch (gestures)
                    {
                        case Gestures.OnLongTapStart:
                            EasyTouch.On_LongTapStart += HandleOn_LongTapStart;
                            break;
                        case Gestures.OnLongTap:
                            EasyTouch.On_LongTap += HandleOn_LongTap;
                            break;
                        case Gestures.OnLongTapEnd:
                            EasyTouch.On_LongTapEnd += HandleOn_LongTapEnd;
                            break;
                    }
                    break;
                case Fingers.DoubleFinger:
                    switch (gestures)
                    {
                        case Gestures.OnLongTapStart:
                            EasyTouch.On_LongTapStart2Fingers += HandleOn_LongTapStart2Fingers;
                            break;
                        case Gestures.OnLongTap:
                            EasyTouch.On_LongTap2Fingers += HandleOn_LongTap2Fingers;
                            break;
                        case Gestures.OnLongTapEnd:
                            EasyTouch.On_LongTapEnd2Fingers += HandleOn_LongTapEnd2Fingers;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// All six handlers share this body and differ only in which EasyTouch event feeds them.
        /// </summary>
        void HandleOn_LongTapEnd2Fingers(Gesture gesture)
        {
            if (specificTargetGameObject)
            {
                // The go != null test keeps an unresolved target from matching: with go null and
                // pickedObject also null, the equality alone would be true and fire the event.
                if (gesture.pickedObject== go && go!=null)
                {
                    Fsm.Event(sendEvent);
                }
                else
                {
                    // Gestures on other objects are dropped without storing anything or firing an
                    // event.
                    return;
                }
            }
            else
            {
                // Overwrites the stored value with whatever pickedObject holds for this gesture,
                // including null, before the event so transitions see it.
                StoreTouchedObjectAs.Value = gesture.pickedObject;
                Fsm.Event(sendEvent);
            }
        }

        void HandleOn_LongTap2Fingers(Gesture gesture)
        {
            if (specificTargetGameObject)
            {
                if (gesture.pickedObject== go && go!=null)
                {
                    Fsm.Event(sendEvent);
                }
                else
                {
                    return;
                }
            }
            else
            {
                StoreTouchedObjectAs.Value = gesture.pickedObject;
                Fsm.Event(sendEvent);
            }
        }

        void HandleOn_LongTapStart2Fingers(Gesture gesture)
        {
            if (specificTargetGameObject)
            {
                if (gesture.pickedObject== go && go!=null)
                {
                    Fsm.Event(sendEvent);
                }
                else
                {
                    return;
                }
            }
            else
            {
                StoreTouchedObjectAs.Value = gesture.pickedObject;
                Fsm.Event(sendEvent);
            }
        }

        /// <summary>
        /// The single-finger handlers below mirror the two-finger ones above with identical logic.
        /// </summary>
        void HandleOn_LongTapEnd(Gesture gesture)
        {
            if (specificTargetGameObject)
            {
                if (gesture.pickedObject== go && go!=null)
                {
                    Fsm.Event(sendEvent);
                }
                else
                {
                    return;
                }
            }
            else
            {
                StoreTouchedObjectAs.Value = gesture.pickedObject;
                Fsm.Event(sendEvent);
            }
        }

        void HandleOn_LongTap(Gesture gesture)
        {
            if (specificTargetGameObject)
            {
                if (gesture.pickedObject == go && go != null)
                {
                    Fsm.Event(sendEvent);
                }
                else
                {
                    return;
                }
            }
            else
            {
                StoreTouchedObjectAs.Value = gesture.pickedObject;
                Fsm.Event(sendEvent);
            }

        }

        void HandleOn_LongTapStart(Gesture gesture)
        {
            
            if (specificTargetGameObject)
            {
                if (gesture.pickedObject == go && go != null)
                {
                    Fsm.Event(sendEvent);
                }
                else
                {
                    return;
                }
            }
            else
            {
                StoreTouchedObjectAs.Value = gesture.pickedObject;
                Fsm.Event(sendEvent);
            }
        }



        /// <summary>
        /// Removes all six handlers rather than only the subscribed one. In C#, removing a delegate
        /// that is not on an event's invocation list does nothing, so this works for any finger and
        /// gesture choice.
        /// </summary>
        void unsubscribeEvent()
        {
            EasyTouch.On_LongTap -= HandleOn_LongTap;
            EasyTouch.On_LongTapStart -= HandleOn_LongTapStart;
            EasyTouch.On_LongTapEnd -= HandleOn_LongTapEnd;
            EasyTouch.On_LongTap2Fingers -= HandleOn_LongTap2Fingers;
            EasyTouch.On_LongTapStart2Fingers -= HandleOn_LongTapStart2Fingers;
            EasyTouch.On_LongTapEnd2Fingers -= HandleOn_LongTapEnd2Fingers;
        }

    }
}
