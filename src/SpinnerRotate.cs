/*
 * Spins the object in fixed steps of 360/Segments degrees about the back axis, advancing one step
 * at most every tenth of a second of wall-clock time and wrapping after Segments steps.
 */
using UnityEngine;

/// <summary>
/// Perform a looping rotation on an object.
/// </summary>
public class SpinnerRotate : MonoBehaviour
{
    private int interval;
    private int rotation;
    private System.DateTime nextFrame;
    public int Segments = 12;

    private void Start()
    {
        // Integer division truncates, so Segments 12 gives 30 degrees per step but 7 gives 51.
        this.interval = 360 / this.Segments;
    }

    private void Update()
    {
        if (System.DateTime.Now >= this.nextFrame)
        {
            this.nextFrame = System.DateTime.Now.AddSeconds(0.1);
            this.rotation = this.rotation + 1;
            this.rotation = this.rotation % this.Segments;

            this.transform.localRotation = Quaternion.AngleAxis(this.rotation * this.interval, Vector3.back);
        }
    }
}
