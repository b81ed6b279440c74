/*
 * Lets the user pick a team from a fixed panel of buttons, one assigned field per team, and hands
 * the choice to UserManager. Start maps each button to its TeamIdentifier, then attaches one
 * shared click handler to every mapped button plus the close button; OnDestroy detaches the same
 * set. A team click closes the dialog and passes the identifier's name to
 * UserManager.HandleNewTeamSelected.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamSelectOverlay : MonoBehaviour
{

	public SVButtonCallDelegate CloseButton;
	public SVButtonCallDelegate BengalsButton;
	public SVButtonCallDelegate BillsButton;
	public SVButtonCallDelegate BroncosButton;
	public SVButtonCallDelegate BrownsButton;
	public SVButtonCallDelegate ChargersButton;
	public SVButtonCallDelegate ChielfsButton;
	public SVButtonCallDelegate ColtsButton;
	public SVButtonCallDelegate DolphinsButton;
	public SVButtonCallDelegate JaguarsButton;
	public SVButtonCallDelegate JetsButton;
	public SVButtonCallDelegate PatriotsButton;
	public SVButtonCallDelegate RaidersButton;
	public SVButtonCallDelegate RavensButton;
	public SVButtonCallDelegate SteelersButton;
	public SVButtonCallDelegate TexansButton;
	public SVButtonCallDelegate TitansButton;
	public SVButtonCallDelegate BearsButton;
	public SVButtonCallDelegate BuccaneersButton;
	public SVButtonCallDelegate CardinalsButton;
	public SVButtonCallDelegate CowboysButton;
	public SVButtonCallDelegate EaglesButton;
	public SVButtonCallDelegate FalconsButton;
	public SVButtonCallDelegate GiantsButton;
	public SVButtonCallDelegate LionsButton;
	public SVButtonCallDelegate NinersButton;
	public SVButtonCallDelegate PackersButton;
	public SVButtonCallDelegate PanthersButton;
	public SVButtonCallDelegate RamsButton;
	public SVButtonCallDelegate RedskinsButton;
	public SVButtonCallDelegate SaintsButton;
	public SVButtonCallDelegate SeahawksButton;
	public SVButtonCallDelegate VikingsButton;

	/// <summary>
	/// Cached in Start so the click handler can report the selection; it is unset before Start
	/// runs.
	/// </summary>
	private UserManager _userManager;

	/// <summary>
	/// Maps a button component to the team it selects; its keys are also exactly the buttons that
	/// get and lose TeamButtonClickHandler.
	/// </summary>
	private Dictionary<SVButtonCallDelegate, TeamIdentifier> _teamButtons;

	// Use this for initialization
	void Start ()
	{
		_userManager = UserManager.Instance;

		// Every button field must be assigned, since a null key makes the indexer throw. If two
		// fields hold the same button, the later line overwrites the earlier entry and that button
		// selects the later team.
		_teamButtons = new Dictionary<SVButtonCallDelegate, TeamIdentifier>();
		_teamButtons[BengalsButton]		= TeamIdentifier.CIN;
		_teamButtons[BillsButton]		= TeamIdentifier.BUF;
		_teamButtons[BroncosButton]		= TeamIdentifier.DEN;
		_teamButtons[BrownsButton]		= TeamIdentifier.CLE;
		_teamButtons[ChargersButton]	= TeamIdentifier.SD;
		_teamButtons[ChielfsButton]		= TeamIdentifier.KC;
		_teamButtons[ColtsButton]		= TeamIdentifier.IND;
		_teamButtons[DolphinsButton]	= TeamIdentifier.MIA;
		_teamButtons[JaguarsButton]     = TeamIdentifier.JAX;
		_teamButtons[JetsButton]		= TeamIdentifier.NYJ;
		_teamButtons[PatriotsButton]	= TeamIdentifier.NE;
		_teamButtons[RaidersButton]		= TeamIdentifier.OAK;
		_teamButtons[RavensButton]		= TeamIdentifier.BAL;
		_teamButtons[SteelersButton]	= TeamIdentifier.PIT;
		_teamButtons[TexansButton]		= TeamIdentifier.HOU;
		_teamButtons[TitansButton]		= TeamIdentifier.TEN;
		_teamButtons[BearsButton]		= TeamIdentifier.CHI;
		_teamButtons[BuccaneersButton]	= TeamIdentifier.TB;
		_teamButtons[CardinalsButton]	= TeamIdentifier.ARI;
		_teamButtons[CowboysButton]		= TeamIdentifier.DAL;
		_teamButtons[EaglesButton]		= TeamIdentifier.PHI;
		_teamButtons[FalconsButton]		= TeamIdentifier.ATL;
		_teamButtons[GiantsButton]		= TeamIdentifier.NYG;
		_teamButtons[LionsButton]		= TeamIdentifier.DET;
		_teamButtons[NinersButton]		= TeamIdentifier.SF;
		_teamButtons[PackersButton]		= TeamIdentifier.GB;
		_teamButtons[PanthersButton]	= TeamIdentifier.CAR;
		_teamButtons[RamsButton]		= TeamIdentifier.STL;
		_teamButtons[RedskinsButton]	= TeamIdentifier.WAS;
		_teamButtons[SaintsButton]		= TeamIdentifier.NO;
		_teamButtons[SeahawksButton]	= TeamIdentifier.SEA;
		_teamButtons[VikingsButton]		= TeamIdentifier.MIN;

		AttachAllButtonHandlers();
	}

	private void AttachAllButtonHandlers()
	{
		CloseButton.Clicked += OnClosePressed;

		//we want to loop only through the keys so we only attach one handler
		foreach(SVButtonCallDelegate button in _teamButtons.Keys)
		{
			button.Clicked += TeamButtonClickHandler;
		}
	}

	/// <summary>
	/// Walks the same dictionary keys as AttachAllButtonHandlers, so each += made in Start has a
	/// matching -=.
	/// </summary>
	private void RemoveAllButtonHandlers()
	{
		CloseButton.Clicked -= OnClosePressed;

		foreach(SVButtonCallDelegate button in _teamButtons.Keys)
		{
			button.Clicked -= TeamButtonClickHandler;
		}
	}
	
	/// <summary>
	/// Shared by all team buttons; the dispatching component tells which one was clicked.
	/// </summary>
	void TeamButtonClickHandler(SVButtonCallDelegate dispatchingComponent)
	{
		SVUIManager.Instance.CloseDialog(gameObject, false);

		TeamIdentifier ti = TeamIdentifier.UNSET;
		// The handler is attached only to dictionary keys, so this lookup finds the button that
		// raised the click.
		_teamButtons.TryGetValue(dispatchingComponent, out ti);

		// The enum member name becomes the id string, e.g. TeamIdentifier.CIN gives "CIN".
		string teamId = ti.ToString();

		_userManager.HandleNewTeamSelected(teamId);
	}

	void OnDestroy() 
	{
		RemoveAllButtonHandlers();
	}
	
	void OnClosePressed(SVButtonCallDelegate dispatchingComponent)
	{
		SVUIManager.Instance.CloseDialog(gameObject, false);
	}
}
