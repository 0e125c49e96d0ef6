/*
 * Turns touches into a horizontal steering value. The most recently pressed finger still down
 * gives -1 on the left half of the screen or +1 on the right. The standard Horizontal axis is
 * added and the sum is clamped to [-1, 1]. AutoRotate spins its object about Z at a fixed angular
 * velocity.
 */
using UnityEngine;
using System.Collections.Generic;

namespace EVDAFEN
{
    public class TouchInput : TiltInput
    {
        public float LatestTouchValue;

        /// <summary>
        /// Active finger ids, newest first. The list only changes when HorizontalAxis is read.
        /// </summary>
        private List<int> fingerOrder = new List<int>();

        private void RemoveFingerId(int fingerId)
        {
            for (var i = fingerOrder.Count - 1; i >= 0; i--)
            {
                if (fingerOrder[i] == fingerId)
                    fingerOrder.RemoveAt(i);
            }
        }

        public override float HorizontalAxis
        {
            get
            {
                for (var i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                            // Removing first stops an id from appearing twice if Began is seen
                            // again for it.
                            RemoveFingerId(touch.fingerId);
                            fingerOrder.Insert(0, touch.fingerId);
                            break;
                        case TouchPhase.Ended:
                        case TouchPhase.Canceled:
                            RemoveFingerId(touch.fingerId);
                            break;
                    }
                }

                float value = 0f;
                if (fingerOrder.Count > 0)
                {
                    for (var i = 0; i < Input.touchCount; i++)
                    {
                        // If finger A holds the left half and finger B then presses the right, B
                        // leads and the value is +1. When B lifts, A leads again and the value
                        // returns to -1.
                        if (Input.GetTouch(i).fingerId == fingerOrder[0])
                        {
                            value = Input.GetTouch(i).position.x < Screen.width / 2 ? -1f : 1f;
                            break;
                        }
                    }
                }

                LatestTouchValue = value;
                // LatestTouchValue keeps the touch part alone. A touch of +1 plus an axis of 1
                // gives 2, which is clamped to 1.
                value += Input.GetAxis("Horizontal");
                return Mathf.Clamp(value, -1f, 1f);
            }
        }
    }
}

public class AutoRotate : MonoBehaviour
{
    public float AngularVelocity;

    private Transform _myTransform;
    private float _angle;

    void Awake()
    {
        _myTransform = transform;
    }

    void Update()
    {
        _angle += AngularVelocity * Time.deltaTime;
        _myTransform.localEulerAngles = new Vector3(0, 0, _angle);
    }
}
