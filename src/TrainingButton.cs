/*
 * Fills in a training option's button: SetupUI sets its title, background, icon and localized
 * start and duration text, while the other methods toggle a spinner and a countdown clock and
 * restyle the start label. Null references are skipped in most setters, but the clock methods use
 * Timer and the three time labels without checks.
 */
using UnityEngine;
using Wellezo.Zdk;
using Wellezo.Zdk.ZLocalization;

public class TrainingButton : MonoBehaviour
{
    public UILabel Title = null;
    public UISprite BG = null;
    public UISprite Icon = null;
    public UISprite Spinner = null;
    public UILabel startLabel = null;
    public UILabel durationLabel = null;
    public UIWidget Timer = null;
    public UILabel HoursLabel = null;
    public UILabel MinutesLabel = null;
    public UILabel SecondsLabel = null;
    private string _screenStringPackage = "NFLScreen";

    /// <summary>
    /// duration is divided by 60 with integer division before being passed as the value, so 150
    /// gives 2 and 59 gives 0. A null or empty title, bg or icon leaves the current text or sprite
    /// as it was.
    /// </summary>
    public void SetupUI(string title, string bg, string icon, int duration)
    {
        if (startLabel != null)
            startLabel.text = ZLoc.T2(_screenStringPackage,"START");

        if (durationLabel != null)
            durationLabel.text = ZLoc.T2(_screenStringPackage, "Duration", "value", duration/60);

        // Set the title label to the passed title
        if (Title != null && !string.IsNullOrEmpty(title))
        {
            Title.text = title;
        }

        // Set the background image to the passed background name
        if (BG != null && !string.IsNullOrEmpty(bg))
        {
            BG.spriteName = bg;
        }

        // Set the Icon to the passed Icon name
        if (Icon != null && !string.IsNullOrEmpty(icon))
        {
            Icon.spriteName = icon;
            // Resizes the icon widget to the new sprite's native size.
            Icon.MakePixelPerfect();
        }
    }

    public void ShowSpinner()
    {
        // Set the spinner visible.
        if (Spinner != null)
        {
            Spinner.gameObject.SetActive(true);
        }
    }

    public void HideSpinner()
    {
        // Hide the spinner.
        if (Spinner != null)
        {
            Spinner.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The digits are set before the timer is activated, so it does not appear with old values.
    /// </summary>
    public void ShowTimeClock(long time)
    {
        SetTimeClock(time);
        
        Timer.gameObject.SetActive(true);
    }

    public void HideTimeClock()
    {
        Timer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Splits a count into hours, minutes and seconds: 3725 gives 1, 2 and 5, shown as 01, 02 and
    /// 05. Hours are not wrapped, so 90000 shows 25, and the "00" format only pads, so 360000 shows
    /// 100.
    /// </summary>
    private void SetTimeClock(long time)
    {
        long hours = time/3600;
        long mins = (time / 60) % 60;
        long secs = time % 60;

        HoursLabel.text = hours.ToString("00") ;
        MinutesLabel.text = mins.ToString("00") ;
        SecondsLabel.text = secs.ToString("00") ;
    }

    public void SetStartLabelText(string theText)
    {
        if (startLabel != null)
            startLabel.text = theText;
    }

    public void SetStartLabelTextColor(Color theColor)
    {
        if (startLabel != null)
            startLabel.color = theColor;
    }
}
