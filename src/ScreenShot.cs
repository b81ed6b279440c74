/*
 * Saves a numbered PNG of the screen every frame into a new folder. Fixing Time.captureFramerate
 * makes game time advance 1/frameRate seconds per frame, so the frames form an even sequence.
 */
using UnityEngine;

public class ScreenShot : MonoBehaviour
{
	
	public string folder = "ScreenshotFolder";
	

	public int frameRate = 25;
	
	private string realFolder = string.Empty;
    
    private void Start()
    {
        Time.captureFramerate = this.frameRate;
        
        realFolder = folder;
        int num = 1;
        // Appends 1, 2 and so on until a name is free: if ScreenshotFolder and ScreenshotFolder1
        // exist, shots go to ScreenshotFolder2.
        while (System.IO.Directory.Exists(realFolder))
        {
           	realFolder = folder + num;
            num++;
        }
        System.IO.Directory.CreateDirectory(realFolder);
    }
	
	private void Update()
    {
        // D04 pads the frame number, so frame 7 becomes "0007 shot.png".
        string filename = string.Format("{0}/{1:D04} shot.png", realFolder, Time.frameCount);
        Application.CaptureScreenshot(filename);
    }

}
