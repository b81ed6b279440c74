/*
 * Shows a countdown on four labels, counting down by frame time from a number of seconds while
 * also keeping a Unix end time. CountdownForSeconds sets both values, starts the run and draws at
 * once. Each frame, Update calls UpdateTimer, which subtracts the frame time, stops at zero,
 * raises OnTimerExpired and redraws. OnEnable and OnApplicationPause recompute the remaining
 * seconds from the end time.
 */
using System;
using UnityEngine;
using Wellezo.Zdk.ZLocalization;

public class CountdownDisplayComponent : MonoBehaviour
{
	[Header("Labels")]
	public UILabel labelClockLeft;
	public UILabel labelClockLeftUnit;
	public UILabel labelClockRight;
	public UILabel labelClockRightUnit;
	public UILabel labelReady;

	// timer stuff
	private long m_expirationTime;
	/// <summary>
	/// Seconds left, lowered each frame; m_endTime is the absolute Unix end used to resync it.
	/// </summary>
	private float m_secondsToWait;
	private long m_endTime;
	private bool m_isRunning;


	public event Action OnTimerExpired;

	private void RaiseOnTimerExpired()
	{
		Action onTimerExpired = OnTimerExpired;
		if (onTimerExpired != null)
		{
			onTimerExpired();
		}
	}

	public void CountdownForSeconds(long secondsToWait)
	{
		this.m_endTime = SVTime.CurrentUnix() + secondsToWait;
		m_secondsToWait = (float)secondsToWait;
		m_isRunning = true;
		UpdateTimerDisplay();
	}

	// do timer calcs
	private void UpdateTimer()
	{
		if (!m_isRunning)
		{
			return;
		}

		m_secondsToWait -= Time.deltaTime;
		if (m_secondsToWait <= 0f)
		{
			m_secondsToWait = 0f;
			m_isRunning = false;
			RaiseOnTimerExpired();
		}

		UpdateTimerDisplay();
	}

	// display timer
	private void UpdateTimerDisplay()
	{
		// Convert.ToInt64 rounds rather than truncates, so 59.6 seconds becomes 60, shown as
		// minutes "01" and seconds "00".
		long seconds = Convert.ToInt64(m_secondsToWait);
		int days, hours, minutes, sec;
		SVTime.GetTimeBreakdown(seconds, out days, out hours, out minutes, out sec);

		// Only the two largest units are shown: 90000 seconds shows D "01" and H "01", and 3700
		// seconds shows H "01" and M "01".
		if (days > 0)
		{
			labelClockLeftUnit.text = ZLoc.T("NFLScreen", "Draft_ClockD", null);
			labelClockLeft.text = days.ToString("D2");
			labelClockRightUnit.text = ZLoc.T("NFLScreen", "Draft_ClockH", null);
			labelClockRight.text = hours.ToString("D2");
		}
		else if (hours > 0)
		{
			labelClockLeftUnit.text = ZLoc.T("NFLScreen", "Draft_ClockH", null);
			labelClockLeft.text = hours.ToString("D2");
			labelClockRightUnit.text = ZLoc.T("NFLScreen", "Draft_ClockM", null);
			labelClockRight.text = minutes.ToString("D2");
		}
		else
		{
			labelClockLeftUnit.text = ZLoc.T("NFLScreen", "Draft_ClockM", null);
			labelClockLeft.text = minutes.ToString("D2");
			labelClockRightUnit.text = ZLoc.T("NFLScreen", "Draft_ClockS", null);
			labelClockRight.text = sec.ToString("D2");
		}
	}

	public void Clear()
	{
		// Stopping the run keeps UpdateTimer from rewriting the labels after they are blanked.
		m_isRunning = false;
		labelClockLeftUnit.text = string.Empty;
		labelClockLeft.text = string.Empty;
		labelClockRightUnit.text = string.Empty;
		labelClockRight.text = string.Empty;
	}

	private void Update()
	{
		UpdateTimer();
	}

	private void OnEnable()
	{
		// make sure timer is correct cause of dumb Unity frame time
		m_secondsToWait = m_endTime - SVTime.CurrentUnix();
	}

	private void OnApplicationPause(bool b)
	{
		// make sure timer is correct cause of dumb Unity frame time
		m_secondsToWait = m_endTime - SVTime.CurrentUnix();
	}
}
