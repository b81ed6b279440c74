/*
 * Lets the user put an NFL player up for auction by choosing a duration and an asking price, then
 * sends both to the auction manager. Start reads _nflPlayer to work out the allowed price range,
 * so the player should already have been delivered through TransitionUpdate. Update calls SetData
 * every frame, which reads both sliders into _auctionDuration and _askingPrice and refreshes every
 * label. The plus and minus buttons move the price slider one step at a time. Confirm freezes the
 * inputs, shows a waiting popup, and closes both the popup and this screen when the auction
 * request returns. Button handlers are hooked up in Start and removed in OnDestroy.
 */
using System;
using UnityEngine;
using Wellezo.Zdk;
using Wellezo.Zdk.ZLocalization;

public class AuctionSellScreenScript : MonoBehaviour, IScreenInterface
{
	/// <summary>
	/// The asking price bounds are fractions of market value; for example, a market value of 100000
	/// gives a range of 60000 to 85000.
	/// </summary>
	public const float kMinPricePercentage = 0.60f;
	public const float kMaxPricePercentage = 0.85f;
	
	public RangeSlider timeSlider;
	public UISlider priceSlider;
	public UILabel priceLabel;
	
	public SVButtonCallDelegate _pricePlus;
	public SVButtonCallDelegate _priceMinus;
	
	public UISprite _teamLogo;
	public UILabel _depthPosition;
	public PlayerInformation _playerInformation;
	public PlayerImage _playerImage;
	public UILabel _marketValue;
	public UILabel _seasonsRemaining;
	public UILabel _salaryValue;
	public UILabel _ovr;
	public UISprite _ovrProgress;
	
	public SVButtonCallDelegate CancelButton;
	public UILabel CancelLabel;
	public SVButtonCallDelegate ConfirmButton;
	public UILabel ConfirmLabel;
	
	private AuctionManager _auctionManager;
	private int _askingPrice;
	private int _minAskingPrice;
	/// <summary>
	/// This starts at 1 so that without a player the range is 0 to 1, which is nonzero, and the
	/// slider maths in StepPriceSlider still runs.
	/// </summary>
	private int _maxAskingPrice = 1;
	/// <summary>
	/// This is the price change per plus or minus click, set to one twenty-fifth of the range using
	/// integer division.
	/// </summary>
	private int _stepSize;
	
	private int _auctionDuration;
	
	private NFLPlayer _nflPlayer;
	private string _screenStringPackage = "NFLScreen";
	
	private void Start()
	{
		_auctionManager = AuctionManager.Instance;
		
		if (timeSlider != null)
		{
			// The duration choices run from 1 to 6; SetData copies the chosen value into
			// _auctionDuration.
			timeSlider.Init(1, 6);
		}
		
		if (_nflPlayer != null)
		{
			_minAskingPrice = (int)(kMinPricePercentage * _nflPlayer.MarketValue);
			_maxAskingPrice = (int)(kMaxPricePercentage * _nflPlayer.MarketValue);
			// With a market value of 100000 the step is (85000 - 60000) / 25 = 1000. If the range
			// is smaller than 25, the step is 0 and the plus and minus buttons have no effect.
			_stepSize = (_maxAskingPrice - _minAskingPrice) / 25;
		}

		RegisterHandlers();
		SetData();
	}
	
	private void Update()
	{
		SetData();
	}
	
	private void OnDestroy()
	{
		RemoveHandlers();
	}

	public void TransitionUpdate(GUIFlowManager.TransitionMetadataType metadataType, object metadata, string substate)
	{
		if (metadata != null)
		{
			if (metadataType == GUIFlowManager.TransitionMetadataType.NFLPlayer)
			{
				_nflPlayer = (NFLPlayer)metadata;
			}
		}
	}
	
	private void RemoveHandlers()
	{
		if (_pricePlus != null)
		{
			_pricePlus.Clicked -= this.OnPricePlusClicked;
		}	
		if (_priceMinus != null)
		{
			_priceMinus.Clicked -= this.OnPriceMinusClicked;
		}
		if (CancelButton != null)
		{
			CancelButton.Clicked -= OnCancelClicked;
		}
		if (ConfirmButton != null)
		{
			ConfirmButton.Clicked -= OnConfirmButtonClicked;
		}
	}
	
	private void RegisterHandlers()
	{
		if (_pricePlus != null)
		{
			_pricePlus.Clicked += this.OnPricePlusClicked;
		}	
		if (_priceMinus != null)
		{
			_priceMinus.Clicked += this.OnPriceMinusClicked;
		}
		if (CancelButton != null)
		{
			CancelButton.Clicked += OnCancelClicked;
		}
		if (ConfirmButton != null)
		{
			ConfirmButton.Clicked += OnConfirmButtonClicked;
		}		
	}
	
	private void StepPriceSlider(int steps)
	{
		if (priceSlider != null)
		{
			// The target is worked out from the last asking price and then turned back into a 0..1
			// slider fraction. For example, 70000 plus one step of 1000 gives 71000, and (71000 -
			// 60000) / 25000 = 0.44.
			int target = _askingPrice + (_stepSize * steps);
		
			float targValue = ((float)(target - _minAskingPrice) / (float)(_maxAskingPrice - _minAskingPrice));
			// The slider is only written when the range is nonzero, because otherwise the fraction
			// above has no usable value. Clamping keeps repeated clicks pinned at either end.
			if (_maxAskingPrice - _minAskingPrice != 0)
			{
				priceSlider.value = Mathf.Clamp(targValue, 0.0f, 1.0f);
			}	
		}	
	}
	
	private void OnPricePlusClicked(SVButtonCallDelegate button)
	{
		StepPriceSlider(1);
	}
	
	private void OnPriceMinusClicked(SVButtonCallDelegate button)
	{
		StepPriceSlider(-1);
	}
	
	private void OnConfirmButtonClicked(SVButtonCallDelegate button)
	{
		if (_nflPlayer != null)
		{
			if (ConfirmButton != null)
			{
				// Hiding Confirm and disabling both sliders freezes the chosen values while the
				// request is pending.
				ConfirmButton.gameObject.SetActive(false);
			}
			
			if (priceSlider != null)
			{
				priceSlider.enabled = false;
			}
			
			if (timeSlider != null)
			{
				timeSlider.enabled = false;
			}
			
			string popUpTitle = ZLoc.T2(TextFormatter.dialogsStringPackage, "Auction_PleaseWaitTitle");
			string popUpText = ZLoc.T2(TextFormatter.dialogsStringPackage, "Auction_PleaseWaitBody");
			GameObject popup = PopupInstance.OpenSmallGenericNoButton(popUpTitle, popUpText, string.Empty);
			PopupInstance instance = popup.GetComponent<PopupInstance>();
			if (instance != null)
			{
				// Pressing back on the waiting popup closes this auction screen.
				Action[] callbacks = new Action[] {() => {
					if (this.gameObject != null)
					{
						SVUIManager.Instance.CloseDialog(this.gameObject);
					}
				}};
				
				instance.SetBackButtonCallbacks(callbacks);
			}
			
			// This sends the price and duration that SetData last computed. The callback does not
			// check success, so the screen closes whether the request succeeded or failed. The
			// Unity null test skips the closes if this screen has already been destroyed.
			_auctionManager.CreateAuction(_nflPlayer, _askingPrice, _auctionDuration,
				(bool success) => {
					GUIFlowManager.Instance.HideInfoScreen();
					if (this != null)
					{
						SVUIManager.Instance.CloseDialog(popup, false);
						SVUIManager.Instance.CloseDialog(this.gameObject);
					}
				}
			);
		}		
	}
		
	private void OnCancelClicked(SVButtonCallDelegate button)
	{
		SVUIManager.Instance.CloseDialog(this.gameObject);		
	}		
	
	/// <summary>
	/// This runs every frame. A slider value of 0.5 over the range 60000..85000 gives an asking
	/// price of 72500, with the int cast truncating any fraction.
	/// </summary>
	private void SetData()
	{
		if (timeSlider != null)
		{
			_auctionDuration = timeSlider.GetValue();
		}
		if (priceSlider != null)
		{
			_askingPrice = (int)(priceSlider.value * (_maxAskingPrice - _minAskingPrice) + _minAskingPrice);
		}
		if (priceLabel != null)
		{
			priceLabel.text = TextFormatter.Cash(_askingPrice);
		}
		if (CancelLabel != null)
		{
			CancelLabel.text = ZLoc.T2(_screenStringPackage, "Cancel");
		}
		if (ConfirmLabel != null)
		{
			ConfirmLabel.text = ZLoc.T2(_screenStringPackage, "Confirm");
		}
		
		// From here on _nflPlayer is used without a null check, so a player must have been
		// supplied before the first SetData.
		if (_teamLogo != null)
		{
			_teamLogo.spriteName = _nflPlayer.TeamIcon;
		}
		if (_depthPosition != null)
		{
			_depthPosition.text = _nflPlayer.GetDisplayDepthPosition();
		}
		
		if (_playerInformation != null)
		{
			_playerInformation.SetData(_nflPlayer, string.Empty);
		}
		if (_playerImage != null)
		{
			_playerImage.SetData(_nflPlayer);
		}
		
		if (_marketValue != null)
		{
			_marketValue.text = WellezoConstants.kCashEmbedIcon + _nflPlayer.MarketValueDisplay;
		}
		if (_salaryValue != null)
		{
			_salaryValue.text = TextFormatter.Cash((float)_nflPlayer.AnnualSalary);
		}
		if (_seasonsRemaining != null)
		{
			// The plural key receives the seasons value; a player with one season or fewer gets
			// the singular key.
			_seasonsRemaining.text = _nflPlayer.SeasonsRemaining > 1 ?
				ZLoc.T2(_screenStringPackage, "years", "value", _nflPlayer.SeasonsRemainingDisplay) : ZLoc.T2(_screenStringPackage, "year");
			_seasonsRemaining.color = WellezoConstants.kWhite;
		}
		
		// The overall rating's colour and its fill within the current colour band both come from
		// the same Ovr value.
		_ovr.text = _nflPlayer.OvrDisplay;
		float ovr = _nflPlayer.Ovr;
		Color32 sharedColor = NFLPlayer.GetOvrColor(ovr,1.0f);
		_ovrProgress.color = sharedColor;
		_ovrProgress.fillAmount = NFLPlayer.GetOvrPercentThroughColorLevel(ovr);
	}
}
