/*
 * Tracks how far the pointer moves between frames while the button is held, and exposes the
 * horizontal and vertical deltas as dx and dy. Every frame the deltas are multiplied by the frame
 * time, either scaled or unscaled as isUnscaledDeltaTime selects. Pressing resets both positions,
 * so the first delta is zero; releasing stops tracking and zeroes the deltas.
 */
using UnityEngine;

public class SimpleSwipe : MonoBehaviour
{
    public bool isOn = true;
    public float dx;
    public float dy;
    public bool isUnscaledDeltaTime;

    private float mouseCurrX;
    private float mousePrevX;
    private float mouseCurrY;
    private float mousePrevY;
    private bool isTracking;
    private float trackingTime;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Opens a tracking window of 1000 s that trackingTime counts down. Once it runs out,
            // isTracking clears and deltas stop updating.
            trackingTime = 1000;
            isTracking = true;
            dy = 0;

            mouseCurrX = Input.mousePosition.x;
            mousePrevX = mouseCurrX;

            mouseCurrY = Input.mousePosition.y;
            mousePrevY = mouseCurrY;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Releasing clears tracking and zeroes both deltas, so the scaling below keeps them at
            // zero.
            isOn = false;
            isTracking = false;
            dy = 0;
            dx = 0;
        }

        // When the countdown drops below zero it is clamped and tracking ends until the next
        // press.
        if (trackingTime < 0)
        {
            trackingTime = 0;
            isTracking = false;
        }
        else
        {
            if (isUnscaledDeltaTime)
                trackingTime -= Time.unscaledDeltaTime;
            else
                trackingTime -= Time.deltaTime;

            if (isTracking)
            {
                mousePrevX = mouseCurrX;
                mouseCurrX = Input.mousePosition.x;
                // The raw delta is in pixels since the last frame, before the time scaling below.
                dx = (mouseCurrX - mousePrevX);

                mousePrevY = mouseCurrY;
                mouseCurrY = Input.mousePosition.y;
                dy = (mouseCurrY - mousePrevY);
            }
        }

        // Example: 12 pixels at a deltaTime of 0.016 leaves dx at 0.192.
        if (isUnscaledDeltaTime)
        {
            dx *= Time.unscaledDeltaTime;
            dy *= Time.unscaledDeltaTime;
        }
        else
        {
            dx *= Time.deltaTime;
            dy *= Time.deltaTime;
        }
    }
}
