/*
 * Publishes a static dx, read by PLayerController.Turning, giving the horizontal pointer offset as
 * a fraction of screen width while the button is held, and 0 after release.
 */
using UnityEngine;

public class Swipe : MonoBehaviour {

    private float mouseCurrX;
    private float mousePrevX;
    private float mouseCurrY;
    private float mousePrevY;
    public static float dx;
    private bool isOn;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            

            mouseCurrX = Input.mousePosition.x;
            mousePrevX = mouseCurrX;

            mouseCurrY = Input.mousePosition.y;
            mousePrevY = mouseCurrY;
            isOn = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            isOn = false;
            dx = 0;
        }

        if (isOn)
        {
            // mousePrevX is set only on press, so dx measures the offset from the press point:
            // pressing at x=100 and dragging to x=300 on a 1000-pixel-wide screen gives 0.2.
            dx = ((Input.mousePosition.x - mousePrevX) / Screen.width);
        }
	}
}
