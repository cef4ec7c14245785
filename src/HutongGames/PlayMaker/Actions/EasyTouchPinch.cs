/*
 * Forwards one EasyTouch pinch phase into a PlayMaker state. Entering the state attaches a handler
 * for the chosen phase. Each callback copies the current two-finger distance and pinch delta into
 * FSM floats before sending the event. Exiting detaches the handlers, so the floats are written
 * only while the state is active.
 */
using System;

namespace HutongGames.PlayMaker.Actions
{
    [Tooltip("Allows the user to assign an action based on Pinch movement.")]
    [ActionCategory(ActionCategory.GUIInteraction)]
    public class EasyTouchPinch : FsmStateAction
    {
        public enum Gestures
        {
            OnPinchIn,
            OnPinchOut,
            OnPinchEnd
        }

        [Tooltip("Type of touch gesture")]
        public Gestures gestures;

        [Tooltip("Select the event to trigger based on the action. Leave blank with EveryFrame to maintain state")]
        public FsmEvent sendEvent;

        /// <summary>
        /// Written by every pinch callback, so after the event fires these hold the values of the
        /// gesture that triggered it.
        /// </summary>
        public FsmFloat SaveTwoFingerDist;
        public FsmFloat SaveDeltaPinch;

        /// <summary>
        /// Clears only sendEvent; gestures and the two float targets keep their values.
        /// </summary>
        public override void Reset()
        {
            sendEvent = null;
        }

        public override void OnEnter()
        {
            subscribeEvent();
        }

        public override void OnExit()
        {
            unsubscribeEvent();
        }


        void subscribeEvent()
        {
            // Exactly one of the three events is attached, chosen by gestures.
            switch (gestures)
            {

                case Gestures.OnPinchIn:
                    EasyTouch.On_PinchIn += On_PinchIn;
                    break;
                case Gestures.OnPinchOut:
                    EasyTouch.On_PinchOut += On_PinchOut;
                    break;
                case Gestures.OnPinchEnd:
                    EasyTouch.On_PinchEnd += On_PinchEnd;
                    break;
            }

        }

        void On_PinchEnd(Gesture gesture)
        {
            // The floats are written before Fsm.Event so that transitions triggered by the event
            // read this gesture's values.
            SaveTwoFingerDist.Value = gesture.twoFingerDistance;
            SaveDeltaPinch.Value = gesture.deltaPinch;
            Fsm.Event(sendEvent);
        }

        void On_PinchOut(Gesture gesture)
        {
            SaveTwoFingerDist.Value = gesture.twoFingerDistance;
            SaveDeltaPinch.Value = gesture.deltaPinch;
            Fsm.Event(sendEvent);
        }

        void On_PinchIn(Gesture gesture)
        {
            SaveTwoFingerDist.Value = gesture.twoFingerDistance;
            SaveDeltaPinch.Value = gesture.deltaPinch;
            Fsm.Event(sendEvent);
        }



        /// <summary>
        /// All three are removed regardless of which was attached; removing an absent delegate is a
        /// no-op in C#.
        /// </summary>
        void unsubscribeEvent()
        {
            EasyTouch.On_PinchIn -= On_PinchIn;
            EasyTouch.On_PinchOut -= On_PinchOut;
            EasyTouch.On_PinchEnd -= On_PinchEnd;
        }
    }
}
