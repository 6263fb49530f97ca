/*
 * Moves a Transform toward a target by a fraction of the remaining distance per call and reports
 * when it has arrived, so it is meant to be called repeatedly, such as once per frame. The
 * three-argument overload gets that fraction from strength and the frame's deltaTime through
 * SpringLerp, then delegates to the four-argument version. State lives on the instance: a stop
 * threshold set on first use, an in-progress flag, and an interrupt flag that ends the current
 * spring on its next call.
 */
using UnityEngine;

namespace AssemblyCSharp {
    [System.Serializable]
    public class SpringPosition {
        /// <summary>
        /// Distance at which the subject snaps onto the target. While it is 0, the next call sets
        /// it to 0.1% of the current distance, and nothing in this class resets it afterwards.
        /// </summary>
        public float positionMagnitudeTreshold;
        [System.NonSerialized]
        public bool doInterruptCurrentSpring = false;
        [System.NonSerialized]
        public bool isSpringInProgress;
        public bool enabled = true;
        public float strength = 20f;

        public bool SpringToPosition(Transform subject, Vector3 target, bool worldSpace, float time) {
            // An interrupt consumes the flag, clears the progress flag and returns true without
            // moving the subject.
            if (this.doInterruptCurrentSpring) {
                this.doInterruptCurrentSpring = false;
                this.isSpringInProgress = false;
                return true;
            }

            bool finished = false;
            this.isSpringInProgress = true;

            if (worldSpace) {
                if (positionMagnitudeTreshold == 0f) {
                    this.positionMagnitudeTreshold = (subject.position - target).magnitude * 0.001f;
                }
                // time is the Lerp fraction, clamped to 0..1 by Vector3.Lerp; with 0.5 the subject
                // covers half of the remaining distance on each call.
                subject.position = Vector3.Lerp(subject.position, target, time);

                // For a start 10 units away the threshold is 0.01, so the call that brings the
                // subject within 0.01 snaps it exactly onto the target and returns true.
                if (this.positionMagnitudeTreshold >= (subject.position - target).magnitude) {
                    subject.position = target;
                    finished = true;
                }


            } else {

                if (positionMagnitudeTreshold == 0f) {
                    this.positionMagnitudeTreshold = (subject.localPosition - target).magnitude * 0.001f;
                }
                subject.localPosition = Vector3.Lerp(subject.localPosition, target, time);

                if (this.positionMagnitudeTreshold >= (subject.localPosition - target).magnitude) {
                    subject.localPosition = target;
                    finished = true;
                }
            }
            if (finished)
                this.isSpringInProgress = false;
            return finished;
        }
        public bool SpringToPosition(Transform subject, Vector3 target, bool worldSpace) {
            return SpringToPosition(subject, target, worldSpace, SpringLerp(this.strength, Time.deltaTime));
        }

        /// <summary>
        /// Spring-lerp function -- a very bouncy kind of lerp.
        /// </summary>
        static public float SpringLerp(float strength, float deltaTime) {
            // Simulates the frame in 1 ms steps, each moving cumulative toward 1 by
            // 0.001*strength. Strength 20 and deltaTime 0.016 give 16 steps and 1 - 0.98^16 ≈
            // 0.276. Frames over 1 s are capped at 1000 steps, a deltaTime under 0.0005 gives no
            // steps and returns 0, and a strength of 1000 or more reaches 1 in one step because
            // Mathf.Lerp clamps its fraction.
            if (deltaTime > 1f) deltaTime = 1f;
            int ms = Mathf.RoundToInt(deltaTime * 1000f);
            deltaTime = 0.001f * strength;
            float cumulative = 0f;

            for (int i = 0; i < ms; ++i) {
                cumulative = Mathf.Lerp(cumulative, 1f, deltaTime);
            }
            return cumulative;
        }
    }
}
