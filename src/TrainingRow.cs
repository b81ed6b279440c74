/*
 * Displays one player in a training list and lets the user change that player's training intensity
 * or open the player's skills or health view. A UIDataRow on the same object reports the row
 * index, which getNFLPlayerData turns into a player for SetData, and SetData binds the row to that
 * player's modification notifications. Notifications touching skill, injury or intensity
 * attributes only set a dirty flag, and Update redraws the row once on the next frame. The
 * callback set by SetPlayerSelectedCallback receives the player with a "skills" or "health" tag,
 * and RemoveListeners on destroy drops the button and player subscriptions.
 */
using UnityEngine;
using System.Collections.Generic;
using Wellezo.Zdk.ZLocalization;
using Wellezo.Zdk;

public class TrainingRow : MonoBehaviour, IPlayerInfoSource 
{
    /// <summary>
    /// Supplied by the list owner to map a row index to the player to show.
    /// </summary>
    public delegate NFLPlayer GetNFLPlayerData(int index);
    public SVButtonCallDelegate _changeIntensityButton = null;
    public SVButtonCallDelegate _playerSkillsButton = null;
    public SVButtonCallDelegate _playerHealthButton = null;
    public SVButtonCallDelegate _injuryButton = null;
    public PlayerInformation _playerInformation = null;
    public PlayerImage _playerImage = null;
    public PlayerHealthMeter _playerEnergyMeter = null;
    public GameObject _injuryIcon = null;
    public GameObject _energyIcon = null;
    public UILabel _injuryLabel = null;
    public GameObject _upgradePointReady = null;
    public GameObject _upgradePointNotReady = null;
    public UILabel _upgradePointValue = null;
    public UILabel _skillPointsPercentage = null;
    public UISprite _skillFillBar = null;
    public UISprite _skillFillRing = null;
    public UILabel restLabel = null;
	public UISprite trainingIntensity=null;
	/// <summary>
	/// Indexed by the player's trainingIntensity value; an intensity past the end of the array
	/// leaves the intensity display unchanged.
	/// </summary>
	public string [] intensitySpriteNames;
	
	private NFLPlayer m_player = null;
	private static Dictionary<int, Color> intensityColors = null;
	private TrainingManager m_trainingManager = null;
	private PlayerSelectedDelegate m_onSelectPlayerClicked = null;
    private bool _isDirty = false;
    private UIDataRow m_dataRow = null;
    private string _screenStringPackage = "NFLScreen";

    public GetNFLPlayerData getNFLPlayerData = null;

    public void SetPlayerSelectedCallback(PlayerSelectedDelegate playerSelectedDelegate) {
		m_onSelectPlayerClicked = playerSelectedDelegate;
    }

    /// <summary>
    /// Hooking the data-row callback here means a reused row redraws through SetDataIndex whenever
    /// its index changes.
    /// </summary>
    public void Awake() 
    {
        m_trainingManager = TrainingManager.Instance;
        AddListeners();
        m_dataRow = this.gameObject.GetComponent<UIDataRow>();
        if (m_dataRow != null) 
        {
            m_dataRow.onDataChanged += this.SetDataIndex;
        }
    }

    /// <summary>
    /// A negative index or a missing getNFLPlayerData is ignored, leaving the row showing its
    /// previous player.
    /// </summary>
    public void SetDataIndex(int index) 
    {
        if (this.getNFLPlayerData != null &&
            index >= 0) 
        {
            this.SetData(this.getNFLPlayerData(index));
        }
    }
		
    private void AddListeners() 
    {
		if (this._changeIntensityButton != null)
		{
			this._changeIntensityButton.Clicked += 
				new SVButtonCallDelegate.OnActivate(ChangeIntensityPressed);
		}
			
		if (_playerSkillsButton != null)
		{
			this._playerSkillsButton.Clicked += 
				new SVButtonCallDelegate.OnActivate(SelectPlayerSkillsPressed);	
		}
		
		if (_playerHealthButton != null)
		{
			this._playerHealthButton.Clicked += 
				new SVButtonCallDelegate.OnActivate(SelectPlayerHealthPressed);	
		}
		
		if (this._injuryButton != null)
		{
			// The injury button shares the health handler, so both open the health view.
			this._injuryButton.Clicked += 
				new SVButtonCallDelegate.OnActivate(SelectPlayerHealthPressed);	
		}

        
    }

	/// <summary>
	/// Only a player with no injury days remaining can change intensity, and only while no training
	/// is running; the change is tracked as one count event with the old and new intensity names.
	/// </summary>
	public void ChangeIntensityPressed(SVButtonCallDelegate caller)
	{
        if (!m_trainingManager.IsTraining && m_player.InjuryDaysRemaining <= 0)
		{
            // Captured before ChangeIntensity so the event can report both the previous and the
            // new intensity.
            string oldIntensity = ((TrainingIntensity) m_player.trainingIntensity).ToString();
			m_player.ChangeIntensity();
            StatManager.Instance.TrackCount("game_actions", "practice", "intensity", m_player.UserPlayerId, oldIntensity, ((TrainingIntensity) m_player.trainingIntensity).ToString(), 1);
		}
	}
	
	private void SelectPlayerSkillsPressed(SVButtonCallDelegate caller)
	{
        if (m_onSelectPlayerClicked != null) {
            m_onSelectPlayerClicked(m_player, "skills");
        }
    }
		
	private void SelectPlayerHealthPressed(SVButtonCallDelegate caller)
	{
		if (m_onSelectPlayerClicked != null) {
            m_onSelectPlayerClicked(m_player, "health");
        }
	}
	
	/// <summary>
	/// Unregistering from the previous player first keeps that player's changes from marking this
	/// row dirty once it shows someone else. A null player only clears the binding and leaves the
	/// current display as it was.
	/// </summary>
	public void SetData(NFLPlayer player)
	{
        if (m_player != null) {
            SVGameNotifications.UnRegisterNFLPlayerModified(m_player, this.OnNFLPlayerModified);
        }
        m_player = player;
        if (m_player != null) {
            SVGameNotifications.RegisterNFLPlayerModified(m_player, this.OnNFLPlayerModified);
        }
        
        if (m_player == null)
            return;

        if (_playerInformation != null)
        {
            _playerInformation.SetData(player, string.Empty);
        }
        if (_playerImage != null) {
            _playerImage.SetData(player);
        }
		
		if(_playerEnergyMeter != null) {
	      	_playerEnergyMeter.SetData(player);
		}

        this.Refresh();
	}
    
    /// <summary>
    /// Several notifications in one frame collapse into a single Refresh here.
    /// </summary>
    public void Update()
    {
        if (this._isDirty) {
            this._isDirty = false;
            this.Refresh();
        }
    }

    /// <summary>
    /// Only the five listed attributes mark the row dirty; the loop stops at the first match and
    /// other changes are ignored.
    /// </summary>
    private void OnNFLPlayerModified(List<string> changedAttributes) {
        foreach (string attribute in changedAttributes) {
            if(string.Compare(attribute, "upgradePoints") == 0 ||
                string.Compare(attribute, "skillPoints") == 0 ||
                string.Compare(attribute, "injuryType") == 0 ||
                string.Compare(attribute, "injuryDaysRemaining") == 0 ||
                string.Compare(attribute, "intensity") == 0
               ) 
            {
                this._isDirty = true;
                return;
            }
        }
    }

    /// <summary>
    /// Update runs this once after each change that set _isDirty.
    /// </summary>
    public void Refresh() {
        this.RefreshSkillPoints();
        this.RefreshInjury();
        this.RefreshIntensityIcon();
    }

    /// <summary>
    /// Upgrade points above zero show the ready indicator with the display value and raise an
    /// EarnedSkillPoint management action on every refresh; zero or fewer show the not-ready
    /// indicator.
    /// </summary>
    private void RefreshSkillPoints() 
    {
        if (m_player == null) {
            return;
        }
        if (m_player.UpgradePoints <= 0)
        {
            if (_upgradePointNotReady != null)
            {
                _upgradePointNotReady.SetActive(true);
            }
            if (_upgradePointReady != null)
            {
                _upgradePointReady.SetActive(false);
            }
        }
        else
        {
            if (_upgradePointNotReady != null)
            {
                _upgradePointNotReady.SetActive(false);
            }
            if (_upgradePointReady != null)
            {
                
                SVGameNotifications.RaisePlayerManagementAction("EarnedSkillPoint");
                _upgradePointReady.SetActive(true);
                if (_upgradePointValue != null)
                {
                    _upgradePointValue.text = ZLoc.T2(_screenStringPackage, "Value", "value", m_player.UpgradePointsDisplay);
                }
            }
        }
        
        // A Unity object reference tests false when it is null or destroyed.
        if (_skillPointsPercentage)
        {
            // Clamped to 0 to 100 and truncated, so 130 shows "100%" and -5 shows "0%".
            _skillPointsPercentage.text = (((int)Mathf.Clamp(m_player.SkillPoints,0f,100f))).ToString() + "%";   
        }
        
        if (_skillFillBar)
        {
            // The fill amounts are not clamped; 45 skill points give 0.45.
            _skillFillBar.fillAmount = m_player.SkillPoints / 100f;
        }
        
        if (_skillFillRing)
        {
            _skillFillRing.fillAmount = m_player.SkillPoints / 100f;
        }
    }

    private void RefreshInjury()
    {
        if (m_player == null) {
            return;
        }
        // Exactly one of the injury and energy icons is shown, depending on whether the player is
        // injured.
        if (m_player.IsInjured())
        {
            _injuryIcon.SetActive(true);
            _energyIcon.SetActive(false);
        }
        else
        {
            _injuryIcon.SetActive(false);
            _energyIcon.SetActive(true);
        }
    }

    /// <summary>
    /// Injury takes priority: an injured player shows the rest label in gray with the days
    /// remaining, whatever the intensity. Intensity 0 also shows the rest label, and any other
    /// intensity shows its sprite; both are gray while training runs and white otherwise.
    /// </summary>
    private void RefreshIntensityIcon()
    {
		// Guards the array lookup below; with three sprite names, for example, intensity 3 or
		// higher leaves the display untouched.
		if (m_player != null && m_player.trainingIntensity < intensitySpriteNames.Length)
		{
            // Display Rest
            if (m_player.InjuryDaysRemaining > 0)
            {
                restLabel.gameObject.SetActive(true);
                restLabel.color = WellezoConstants.kGray;
                this.trainingIntensity.gameObject.SetActive(false);
                this._injuryLabel.text = this.m_player.GetInjuryDaysString();
            }else if (m_player.trainingIntensity == 0)
            {
                restLabel.gameObject.SetActive(true);
                restLabel.color = (TrainingManager.Instance.IsTraining ? WellezoConstants.kGray : WellezoConstants.kWhite);
                this.trainingIntensity.gameObject.SetActive(false);
            }
            else
            {
				
                restLabel.gameObject.SetActive(false);
                this.trainingIntensity.gameObject.SetActive(true);
                this.trainingIntensity.color = (TrainingManager.Instance.IsTraining ? WellezoConstants.kGray : WellezoConstants.kWhite);
                string spriteName = intensitySpriteNames[m_player.trainingIntensity];
	            // An empty entry keeps the sprite already set.
	            if (!string.IsNullOrEmpty(spriteName))
	            {
	                trainingIntensity.spriteName = spriteName;
	            }
			
            }
        }
	}        
	    
    /// <summary>
    /// Removing a newly built delegate works because delegates with the same target and method
    /// compare equal.
    /// </summary>
    private void RemoveListeners()
    {
		if (this._changeIntensityButton != null)
		{
			this._changeIntensityButton.Clicked -= 
				new SVButtonCallDelegate.OnActivate(ChangeIntensityPressed);
		}
			
		if (_playerSkillsButton != null)
		{
			this._playerSkillsButton.Clicked -= 
				new SVButtonCallDelegate.OnActivate(SelectPlayerSkillsPressed);	
		}
		
		if (_playerHealthButton != null)
		{
			this._playerHealthButton.Clicked -= 
				new SVButtonCallDelegate.OnActivate(SelectPlayerHealthPressed);	
		}
		
		if (this._injuryButton != null)
		{
			this._injuryButton.Clicked -= 
				new SVButtonCallDelegate.OnActivate(SelectPlayerHealthPressed);	
		}

        // Also drops the player notification so a destroyed row is no longer called back.
        if (this.m_player != null) {
            SVGameNotifications.UnRegisterNFLPlayerModified(this.m_player, this.OnNFLPlayerModified);
        }
    }

    public void OnDestroy()
    {
		RemoveListeners();
	}
}
