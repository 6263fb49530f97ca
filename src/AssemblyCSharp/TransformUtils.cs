/*
 * Screen- and world-space helpers for placing transforms. It gives the screen middle in pixels and
 * as a world point through TouchHandler's current camera or a given camera, coroutines that lerp
 * position or scale over a duration, and alignment of a transform to the world screen middle on
 * one axis. GetWorldPosition maps a screen point onto the world plane z = 0. The coroutines are
 * IEnumerators to be run with StartCoroutine, and every member that uses
 * TouchHandler.CurrentCamera reads it on each call.
 */
using System.Collections;
using UnityEngine;

namespace AssemblyCSharp {
    public static class TransformUtils {
        /// <summary>
        /// Enumerates 2d aligment
        /// </summary>
        public enum Alignment {
            CenterHorizontal,
            CenterVertical
        }

        public static Vector3 ScreenMiddle {
            // Uses integer division, so a 1025-pixel-wide screen gives x 512. The z of 0 is the
            // distance from the camera once this is passed to ScreenToWorldPoint.
            get { return new Vector3((Screen.width / 2), (Screen.height / 2), 0); }
        }

        public static Vector3 ScreenWorldMiddle {
            get {
                if (TouchHandler.CurrentCamera == null) {
                    UnityEngine.Debug.LogError("Can't calculate ScreenWorldMiddle, because couldn't extract the current camera from TouchHandler.");
                }
                return TouchHandler.CurrentCamera.ScreenToWorldPoint(ScreenMiddle);
            }
        }

        public static Vector3 GetScreenWorldMiddle(Camera cam) {
            return cam.ScreenToWorldPoint(ScreenMiddle);
        }

        /// <returns>Coroutine that moves the transform to the given poosition in a given time</returns>
        /// <param name="transToMove">Transform to move.</param>
        /// <param name="newPosition">New position.</param>
        /// <param name="time">Time.</param>
        public static IEnumerator MoveToPosition(Transform transToMove, Vector3 newPosition, float time) {
            float elapsedTime = 0;
            // The fraction is elapsed/time, measured from the position captured here, so the
            // movement is linear. A time of 0 or less skips the loop and leaves the transform
            // where it is.
            Vector3 startingPos = transToMove.position;
            while (elapsedTime < time) {
                transToMove.position = Vector3.Lerp(startingPos, newPosition, (elapsedTime / time));
                elapsedTime += Time.deltaTime;
                yield return null;
            }
        }

        public static IEnumerator ScaleOverTime(Transform transToScale, Vector3 newScale, float time) {
            float elapsedTime = 0;
            while (elapsedTime < time) {
                // Each frame lerps from the current scale rather than a fixed start, so with the
                // growing fraction the change is not linear. A time of 0 or less does nothing.
                transToScale.localScale = Vector3.Lerp(transToScale.localScale, newScale, (elapsedTime / time));
                elapsedTime += Time.deltaTime;
                yield return null;
            }
        }

        /// <summary>
        /// Aligns the transform in the given way
        /// </summary>
		public static void AlignTransform(Transform transToAlign, Alignment align) {
            switch (align) {
                case Alignment.CenterHorizontal:
                    // Only x is replaced by the world screen middle; y and z keep the world
                    // position.
                    transToAlign.position = new Vector3(TransformUtils.ScreenWorldMiddle.x, transToAlign.position.y, transToAlign.position.z);
                    break;
                case Alignment.CenterVertical:
                    transToAlign.position = new Vector3(transToAlign.position.x, TransformUtils.ScreenWorldMiddle.y, transToAlign.position.z);
                    break;
            }
        }

        /// <summary>
        /// Returns with position that could be used to position object in the way it's aligned.
        /// </summary>
        /// <returns>Position</returns>
        /// <param name="transToAlign">Subject of aligning</param>
        /// <param name="align">Alignment of it</param>
		public static Vector3 GetTransformAlignment(Transform transToAlign, Alignment align) {
            // Values outside the two cases return the world position unchanged.
            Vector3 newPos = transToAlign.position;
            switch (align) {
                case Alignment.CenterHorizontal:
                    // x comes from the world screen middle while y and z come from localPosition,
                    // so the parts match the same space only when the transform has no parent.
                    newPos = new Vector3(TransformUtils.ScreenWorldMiddle.x, transToAlign.localPosition.y, transToAlign.localPosition.z);
                    break;
                case Alignment.CenterVertical:
                    newPos = new Vector3(transToAlign.localPosition.x, TransformUtils.ScreenWorldMiddle.y, transToAlign.localPosition.z);
                    break;
            }
            return newPos;
        }

        /// <summary>
        /// Gets the world position.
        /// </summary>
        /// <returns>The world position.</returns>
        /// <param name="screenPos">Screen position.</param>
        public static Vector3 GetWorldPosition(Vector2 screenPos) {
            Ray touchRay = TouchHandler.CurrentCamera.ScreenPointToRay(screenPos);
            // Solves origin.z + t*direction.z = 0, so the point lies on the plane z = 0; a ray
            // from z -10 with direction z 1 gives t = 10. A ray parallel to that plane has
            // direction.z of 0, which makes t infinite or NaN.
            float t = -touchRay.origin.z / touchRay.direction.z;
            Vector3 worldpos = touchRay.GetPoint(t);
            return worldpos;
        }
    }
}
