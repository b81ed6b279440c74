/*
 * Shows a rating as a label and a filled bar, with a spinner in place of the label while the value
 * is below 0.1. Start shows that loading state only if no SetValue call came first.
 */
using UnityEngine;

public class UIBarValuePair : MonoBehaviour
{
    public UISprite barSprite;
    public UILabel barLabel;
    public GameObject loadSpinner;    
    private bool m_intialized;
    private void Start()
    {
        if (!m_intialized)
            SetValue(0);
    }
    public void SetValue(float value, string teamId)
    {
        SetValue(value);
        SetColorToTeam(teamId);
    }
    public void SetValue(float value)
    {
        if (barLabel != null)
        {

            // Values under 0.1, including the 0 that Start passes, count as not loaded yet.
            if (value < .1)
            {
                //loading life mode
                barLabel.text = string.Empty;
                ToggleSpinner(true);
            }
            else
            {
                ToggleSpinner(false);
                barLabel.text = TextFormatter.Ovr(value);
            }
            
        }
        if (barSprite != null)
            barSprite.fillAmount = NFLPlayer.GetOvrPercentThroughLeagueLevel(value, true);
        m_intialized = true;
    }

    /// <summary>
    /// Both color overloads expect barSprite to be assigned.
    /// </summary>
    public void SetColorToTeam(string teamId)
    {
        ProtoTeam team = TeamManager.Instance.GetProtoTeamById(teamId);
        barSprite.color = team.GetColor();
    }
    public void SetColorToTeam(NFLTeam team)
    {
        barSprite.color = team.Color;
    }

    private void ToggleSpinner(bool b)
    {
        if (loadSpinner != null)
        {
            loadSpinner.SetActive(b);
        }
    }
}
