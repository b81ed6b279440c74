using UnityEngine;

/**
 * @brief Represents one NFL team.  Does not support any animating in/out.
 */

public class TeamSelectRow : MonoBehaviour 
{
	/* ------------------
	 * C# delegates and events
	 * ----------------*/
	
	public delegate void TeamSelectedHandler(ProtoTeam team);
	/// <summary>
	/// This event is invoked whenever a row is selected, as well as the GM icon.
	/// </summary>
	public static event TeamSelectedHandler TeamSelectedEvent = null;

    /* Public Variables */
    public UILabel TeamName1 = null;
    public UILabel TeamName2 = null;
    public UISprite TeamLogo = null;
    public GameObject Selected = null;
    public SVButtonCallDelegate Button = null;

    /*******************
     * Private Member Variables
     ******************/
    private ProtoTeam curTeam = null;
	
	/// <summary>
	/// Should be called when a non-GM icon is selected.
	/// </summary>
	public static void OnTeamSelectRowSelected(ProtoTeam team)
	{
		// The event is static and shared by every row, so one selection reaches all listeners.
		if (TeamSelectRow.TeamSelectedEvent != null)
		{
			TeamSelectRow.TeamSelectedEvent(team);
		}
	}
	
	/// <summary>
	/// The team that the view currently represents.  Needed for NFL Logo.
	/// </summary>
	public ProtoTeam Team
	{
		get { return this.curTeam; }
	}

    // Use this for initialization
    void Start() 
    {
        // The handlers added here are removed in OnDestroy. Removing them with a new delegate to
        // the same method still works, because delegates compare equal by target and method.
        this.Button.Clicked += new SVButtonCallDelegate.OnActivate( this.OnRowSelected );
		// Every row hears each selection and turns its own highlight on or off, so at most one
		// matching row is highlighted.
		TeamSelectorDialog.RowSelectedEvent += this.RowSelectedHandler;
        Selected.SetActive(false);
    }

    // Update is called once per frame
    void Update() 
    {
    }

	/// <summary>
	/// Should be called once if you want to change the data being displayed.
	/// </summary>
    public void SetData(ProtoTeam team) 
    {
        // team must not be null, because its fields are read straight away.
        this.curTeam = team; 
        TeamName1.text = this.curTeam.city;
        TeamName2.text = this.curTeam.name;
        TeamLogo.spriteName = this.curTeam.icon;
    }

    void OnDestroy() 
    {
        this.Button.Clicked -= new SVButtonCallDelegate.OnActivate( this.OnRowSelected );
		TeamSelectorDialog.RowSelectedEvent -= this.RowSelectedHandler;
    }

    /**
     * if the Team was selected, we want the Selected highlight to display
     */
    private void OnRowSelected( SVButtonCallDelegate dispatchingComponent ) 
    {
        TeamSelectRow.OnTeamSelectRowSelected(this.curTeam);
    }

    /**
     * if we haven't selected this team, make sure the Selected highlight is hidden
     */
	private void RowSelectedHandler(ProtoTeam team)
	{
        // This compares references, so only the same ProtoTeam instance counts as a match.
        if(this.curTeam == team) 
        {
            Selected.SetActive(true);
        } 
        else 
        {
            Selected.SetActive(false);
        }
    }
}
