using UnityEngine;

/// <summary>
/// Reports the pointer's per-frame movement in dx and dy, scaled by frame time.
/// </summary>
public class SimpleSwipe : MonoBehaviour
{
    public bool isOn = true;
    public float dx;
    public float dy;
    public bool isUnscaledDeltaTime = false;

    float mouseCurrX; //мышь позиция X текущая в пикселях
    float mousePrevX; //мышь позиция X предыдущая в пикселях
    float mouseCurrY; //мышь позиция Y текущая в пикселях
    float mousePrevY; //мышь позиция Y предыдущая в пикселях
    bool isTracking; //текущее состояние
    float dt; //время задержки обработки после нажатия mouseButton

    /// <summary>
    /// Turning off clears positions, deltas and tracking, so a later enable doesn't report a jump
    /// from stale positions before the next press.
    /// </summary>
    public void SetIsOn(bool b)
    {
        isOn = b;
        if(!isOn)
        {
            mouseCurrX = 0;
            mousePrevX = 0;
            mouseCurrY = 0;
            mousePrevY = 0;
            dy = 0;
            dx = 0;
            isTracking = false;
        }
    }


    void Update()
    {
        if (isOn)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A press starts a tracking window of 1000 seconds on the chosen clock. Once it
                // runs out, isTracking clears until the next press.
                dt = 1000f;
                isTracking = true;
                dy = 0;
                mouseCurrX = Input.mousePosition.x;
                mousePrevX = mouseCurrX;
                mouseCurrY = Input.mousePosition.y;
                mousePrevY = mouseCurrY;
            }

            // Releasing turns the component off. It stays off until SetIsOn(true) is called or
            // isOn is set again.
            if(Input.GetMouseButtonUp(0))
            {
                isOn = false;
                dy = 0;
                dx = 0;
                isTracking = false;
            }

            if (dt < 0)
            {
                dt = 0;
                isTracking = false;
            }
            else
            {
                if (isUnscaledDeltaTime)
                    dt -= Time.unscaledDeltaTime;
                else
                    dt -= Time.deltaTime;

                if (isTracking)
                {
                    mousePrevX = mouseCurrX;
                    mouseCurrX = Input.mousePosition.x;
                    dx = mouseCurrX - mousePrevX;

                    mousePrevY = mouseCurrY;
                    mouseCurrY = Input.mousePosition.y;
                    dy = mouseCurrY - mousePrevY;
                }
            }

            if (isUnscaledDeltaTime)
            {
                // Example: 30 px moved over a 0.016 s frame gives 0.48.
                dx *= Time.unscaledDeltaTime;
                dy *= Time.unscaledDeltaTime;
            }
            else
            {
                dx *= Time.deltaTime;
                dy *= Time.deltaTime;
            }
        }
        else
        {
            dx = 0;
            dy = 0;
        }
    }
}
