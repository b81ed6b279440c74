/*
 * Runs a paged "what's new" popup. SetData turns a list of dictionaries into slide objects, paging
 * dots and text data, and Refresh shows the current slide's header, body and button label. The
 * current index changes when the snap grid reports a panel focus change through a tag-prefixed
 * message, or when the continue button advances it; on the last slide the button closes the popup
 * instead. Awake hides the content, and Start builds a reusable header-swap animation and starts
 * Initialize, which centers the grid and fades the content in once the dialog has opened.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class WhatsNewPopup : MonoBehaviour
{
	private static readonly Color32 DOT_ACTIVE_COLOR   = new Color32( 9, 112, 151, 255 );
	private static readonly Color32 DOT_INACTIVE_COLOR = new Color32( 71, 71, 71, 255 );

	#region Data
	private class WhatsNewSlideData
	{
		public string header;
		public string imageUrl;
		public string linkUrl;
		public string body;
	}
	#endregion // Data
	
	#region Constants

	private const string kHeader	= "header";
	private const string kImage		= "image";
	private const string kLink		= "link";
	private const string kBody		= "body";

	#endregion //Constants
	
	#region UI



	public UIGrid slideGrid;
	public UISnapGrid slideSnapGrid;
	public UIScrollView scrollView;
	public GameObject headerContainer;
	public UILabel headerLabel;
	public UILabel bodyLabel;
	public GameObject slidePrefab;
	public UIGrid dotGrid;
	public GameObject pagingDotPrefab;

	/// <summary>
	/// Prefix for the message name, so that only focus-change messages sent under this tag reach
	/// this popup.
	/// </summary>
	public string pairingTag;
	
	public UILabel buttonLabel;
 	public SVButtonCallDelegate continueButton;

    #endregion
    
	#region Private Properties

	private WhatsNewSlideData[] m_slidesData;
	private GameObject[] m_slides;
	private int m_currentSlideIndex = 0;
	private string m_panelFocusListener;

	private UISprite[] m_dots;
	private UISprite m_activeDot;

	private Sequence m_headerChangeSequence;

	#endregion // Properties

	#region Unity Interface
	/// <summary>
	/// The content starts invisible and the header at half scale, so that the intro sequence in
	/// Initialize can fade and grow it in.
	/// </summary>
	void Awake()
	{
		scrollView.gameObject.GetComponent<UIPanel>().alpha = 0.0f;

		headerContainer.gameObject.GetComponent<UISprite>().alpha = 0.0f;
		headerContainer.transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );

		bodyLabel.alpha = 0.0f;
	}

	void Start()
	{
		float timePosition = 0;

        UISprite headerBackground = headerContainer.gameObject.GetComponent<UISprite>();

		//setup header animation
		m_headerChangeSequence = new Sequence( new SequenceParms().AutoKill( false ) );
		m_headerChangeSequence.Insert( timePosition, HOTween.To( headerContainer.transform, 
		                                                         0.2f,
		                                                         new TweenParms().AutoKill( false ).Prop( "localScale", new Vector3( 0.9f, 0.9f, 0.9f ) ).Ease( EaseType.EaseInOutCubic ) ) );
		// Insert returns the sequence duration so far, 0.2s, and that becomes the start time of
		// the second half. The header shrinks to 0.9 and fades out, the text swaps, and then it
		// grows back to 1.0 and fades in.
		timePosition = m_headerChangeSequence.Insert( timePosition, HOTween.To( headerBackground, 
		                                                                        0.2f, 
		                                                                        new TweenParms().AutoKill( false ).Prop( "alpha", 0.0f ) ) );
		// Appended at the end of the first half, so the header text changes while the background
		// is fully faded out.
		m_headerChangeSequence.AppendCallback( ChangeHeader );
		m_headerChangeSequence.Insert( timePosition, HOTween.To( headerContainer.transform, 
		                                                         0.2f, 
		                                                         new TweenParms().AutoKill( false ).Prop( "localScale", new Vector3( 1.0f, 1.0f, 1.0f ) ).Ease( EaseType.EaseInOutCubic ) ) );
		m_headerChangeSequence.Insert( timePosition, HOTween.To( headerBackground, 
		                                                         0.2f, 
		                                                         new TweenParms().AutoKill( false ).Prop( "alpha", 1.0f ) ) );
	
		StartCoroutine( Initialize() );
	}

	void OnEnable()
	{
		// The name is stored so that OnDisable removes exactly the listener that was added, even
		// if pairingTag changes in between.
		m_panelFocusListener = pairingTag + UISnapGrid.PANEL_FOCUS_CHANGED;
		Messenger<int>.AddListener(m_panelFocusListener, OnPanelFocusChanged);

		continueButton.Clicked += OnContinueButtonClick;
	}

	void OnDisable()
	{
		Messenger<int>.RemoveListener(m_panelFocusListener, OnPanelFocusChanged);

		continueButton.Clicked -= OnContinueButtonClick;
	}
	#endregion // Unity Interface
	#region Public Methods

	IEnumerator Initialize()
	{
		//wait a frame for the grid to have generated
		yield return null;

		// The guard skips centering when SetData has not yet supplied slides.
		if( slideSnapGrid != null && 
		    m_slides != null && 
		    m_slides.Length > 0 && 
		    m_slides[0] != null )
		{
			slideSnapGrid.CenterOn( m_slides[m_currentSlideIndex].transform );
		}

		//wait for the dialog to have opened
 		SVDialog dialog = gameObject.GetComponent<SVDialog>();
		// The fade-in starts 0.15s after the dialog's open animation ends.
		yield return new WaitForSeconds( dialog.openDuration + 0.15f );

		Sequence introSequence = new Sequence( new SequenceParms().AutoKill( true ) );
		float timePosition = introSequence.Append( HOTween.To( scrollView.gameObject.GetComponent<UIPanel>(), 
		                                                       0.2f, 
		                                                       new TweenParms().AutoKill( true ).Prop( "alpha", 1.0f ) ) );

		// Pulls the start back from 0.2s to 0.1s, so the header and body fade in halfway through
		// the panel fade.
		timePosition -= 0.1f;
		introSequence.Insert( timePosition, HOTween.To( headerContainer.transform, 
		                                                0.2f, 
		                                                new TweenParms().AutoKill( true ).Prop( "localScale", new Vector3( 1.0f, 1.0f, 1.0f ) ).Ease( EaseType.EaseInOutCubic ) ) );
		introSequence.Insert( timePosition, HOTween.To( headerContainer.gameObject.GetComponent<UISprite>(), 
		                                                0.2f, 
		                                                new TweenParms().AutoKill( true ).Prop( "alpha", 1.0f ) ) );
		introSequence.Insert( timePosition, HOTween.To( bodyLabel, 0.2f, new TweenParms().AutoKill( true ).Prop( "alpha", 1.0f ) ) );

		introSequence.Play();
	}

	public void Refresh( bool animate = false )
	{
		// The previous dot is greyed before the new one is lit, so only one dot is ever active.
		if( m_activeDot != null )
		{
			m_activeDot.color = DOT_INACTIVE_COLOR;
		}

		if( m_dots != null && 
		    m_currentSlideIndex < m_dots.Length )
		{
			m_activeDot = m_dots[ m_currentSlideIndex ];
			m_activeDot.color = DOT_ACTIVE_COLOR;
		}

		// An index outside the data stops the refresh after the dot update, leaving the text
		// unchanged.
		if( m_slidesData == null ||
		    m_currentSlideIndex >= m_slidesData.Length ||
		    m_currentSlideIndex < 0 )
		{
			return;
		}

		WhatsNewSlideData currentSlideData = m_slidesData[ m_currentSlideIndex ];

		if( currentSlideData == null )
		{
			return;
		}

		// When animating, the header text is set later by ChangeHeader mid-sequence; without
		// animation it is set at once.
		if( animate && m_headerChangeSequence != null )
		{
			m_headerChangeSequence.Restart();
		}
		else
		{
			headerLabel.text = currentSlideData.header;
		}
		
		bodyLabel.text = currentSlideData.body;

		// For example, with 3 slides, indices 0 and 1 show "Next" and index 2 shows "Continue",
		// which matches the last-slide close in OnContinueButtonClick.
		if( m_currentSlideIndex == m_slidesData.Length -1 )
		{
			buttonLabel.text = Wellezo.Zdk.ZLocalization.ZLoc.T2( TextFormatter.dialogsStringPackage, "Continue" );
		}
		else
		{
			buttonLabel.text = Wellezo.Zdk.ZLocalization.ZLoc.T2( TextFormatter.dialogsStringPackage, "Next" );
		}

	}

	void ChangeHeader()
	{
		// Reads the index at the moment the callback fires, so if the slide changes during the
		// first 0.2s the newest slide's header is shown.
		WhatsNewSlideData currentSlideData = m_slidesData[ m_currentSlideIndex ];

		if( currentSlideData == null )
		{
			return;
		}

		headerLabel.text = currentSlideData.header;
	}

	public void SetData( List<Dictionary<string, object>> slideList)
    {
    	// A null list leaves the popup as it was. An empty list creates zero-length arrays, so
    	// Refresh returns early.
    	if( slideList == null )
    	{
    		return;
    	}
    	
    	int len = slideList.Count;
    	
    	m_slides = new GameObject[ len ];
    	m_slidesData = new WhatsNewSlideData[ len ];
    	m_dots = new UISprite[ len ];
    	
    	for( int i = 0; i < len; ++i )
    	{
    		WhatsNewSlideData slideDataEntry = new WhatsNewSlideData();
    		
    		slideDataEntry.header = slideList[i].GetOrDefault( kHeader, string.Empty );
			slideDataEntry.body = slideList[i].GetOrDefault( kBody, string.Empty );
    		slideDataEntry.imageUrl = slideList[i].GetOrDefault( kImage, string.Empty );
    		slideDataEntry.linkUrl = slideList[i].GetOrDefault( kLink, string.Empty );

			m_slidesData[i] = slideDataEntry;
			
			//add the slide
    		GameObject slideObj = NGUITools.AddChild( slideGrid.gameObject, slidePrefab );
    		WhatsNewSlide slide = slideObj.GetComponent<WhatsNewSlide>();
    		
    		m_slides[i] = slide.gameObject;
    		
			// Zero-padded names such as "000" and "001" keep the alphabetical order the same as
			// the slide order.
			slide.gameObject.name = i.ToString("000");
			   		
    		slide.LoadSlideImage( slideDataEntry.imageUrl );
    		slide.SetLink( slideDataEntry.linkUrl );
    		
    		//add the dot
    		GameObject dotObj = NGUITools.AddChild( dotGrid.gameObject, pagingDotPrefab );
    		UISprite dotSprite = dotObj.GetComponent<UISprite>();
    		dotSprite.depth = 10;
    		dotSprite.name = i.ToString("000");
    		m_dots[i] = dotSprite;
    		
    		// m_currentSlideIndex starts at 0, so on a first call the first dot is the one lit.
    		if( i == m_currentSlideIndex )
    		{
    			dotSprite.color = DOT_ACTIVE_COLOR;
    			m_activeDot = dotSprite;
    		}
    		else
    		{
    			dotSprite.color = DOT_INACTIVE_COLOR;
    		}
    	}
    	
    	// The grids are repositioned after all children have been added, and the scroll view is
    	// reset, before the non-animated Refresh fills in the text.
    	dotGrid.Reposition();
    	slideGrid.Reposition();
    	scrollView.ResetPosition();
    	Refresh();
    }

	void OnDestroy()
	{
		if( m_headerChangeSequence != null )
		{
			m_headerChangeSequence.Kill();
			m_headerChangeSequence = null;
		}
	}

	#endregion // Public Methods


	#region Private Methods
	void OnPanelFocusChanged( int index )
	{
		// Re-reports of the same index are ignored, so the header animation is not restarted
		// needlessly.
		if( m_currentSlideIndex != index )
		{
			m_currentSlideIndex = index;
			Refresh( true );
		}
	}

	void OnContinueButtonClick(SVButtonCallDelegate button)
	{
		if( m_slidesData == null )
		{
			return;
		}

		// Moves to the next slide until the last one. For example, with 3 slides, clicks go 0 to 1
		// to 2, and a click on index 2 closes the popup.
		if( m_currentSlideIndex < m_slidesData.Length - 1 )
		{
			m_currentSlideIndex++;

			slideSnapGrid.CenterOn( m_slides[ m_currentSlideIndex ].transform );
			Refresh( true );
		}
		else
		{
			RemovePopup();
		}
	}

	void RemovePopup()
	{
		// The dialog manager closes it when one exists; otherwise the object is destroyed
		// directly.
		if( SVUIManager.Instance != null )
		{
			SVUIManager.Instance.CloseDialog( gameObject, true );
		}
		else
		{
			Destroy( gameObject );
		}
	}
	#endregion
}
