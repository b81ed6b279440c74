using UnityEngine;

/// <summary>
/// Per-player badge sitting to the left of the name label, switched on when that player can work
/// out.
/// </summary>
public class SVAlertBadgeMiniCamp : MonoBehaviour {
	private const int BADGE_OFFSET = 4;
	private const int TEXT_MARGIN = 8;

	public SVAlertBadge badge;
	public UILabel playerNameLabel;
	

	private DraftPlayer m_draftPlayer;
	private bool m_isDirty = false;
	
	void OnDestroy () {
		DraftManager.OnMinicampNotifsChanged -= Refresh;
	}
	
	public void SetData(DraftPlayer draftPlayer) {
		this.m_draftPlayer = draftPlayer;
	
		m_isDirty = true;
	
		// The handler is added on every call, so SetData should be called only once per instance;
		// it is removed in OnDestroy.
		DraftManager.OnMinicampNotifsChanged += Refresh;
		
		Refresh();
	}
	
	void Update() {
		//we need this since we do not know the actual sizes until after Start -- and that would involve an extra frame
		if(m_isDirty) {
			//force our size to update to match the new font sizes
			playerNameLabel.UpdateAnchors();
			
			//now restrict the maximum size of the badge to avoid overlapping stuff
			Vector2 printedSize = playerNameLabel.printedSize;
			// The badge sits just past the text, e.g. printed width 100 plus an 8 margin, halved
			// and offset 4, gives x = -58; it is capped at the label width.
			float badgeLimitedWidth = Mathf.Min(printedSize.x + TEXT_MARGIN, (float)playerNameLabel.width);
			badge.gameObject.transform.localPosition = new Vector3(-badgeLimitedWidth / 2.0f - BADGE_OFFSET, 0f, 0f);
			
			m_isDirty = false;
		}
	}

	public void Refresh() {
		badge.UpdateToggleAlert(m_draftPlayer.CanWorkout);
	}
}
